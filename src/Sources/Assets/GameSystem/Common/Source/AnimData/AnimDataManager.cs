/*
 * Creates, finds and deletes animation data objects, and hands storage by unique id and group
 * number to SimpleInstanceManager. createAnimData returns null for any type not derived from
 * AnimDataBase. The typed getters cast with as, so looking up an id that holds some other type
 * also gives null.
 */
namespace Common
{
	public class AnimDataManager : SimpleInstanceManager
	{
		// ========================================================================================

		/// <summary>コンストラクタ</summary>
		public AnimDataManager(MainFrame mainFrame) : base(mainFrame)
		{
		}

		/// <summary>キーフレームアニメーションを生成する</summary>
		public KeyFrameAnimData createKeyFrameAnimData(uint uniqueId, uint groupNumber, object optionParameter = null)
		{
			return createAnimData(typeof(KeyFrameAnimData), uniqueId, groupNumber, optionParameter) as KeyFrameAnimData;
		}

		/// <summary>アニメーションを生成する</summary>
		public AnimDataBase createAnimData(System.Type animDataClassType, uint uniqueId, uint groupNumber, object optionParameter = null)
		{
			if( typeof(AnimDataBase).IsAssignableFrom(animDataClassType) == false ) return null;
			AnimDataBase animData = createSimpleInstance(animDataClassType, uniqueId, groupNumber, optionParameter) as AnimDataBase;
			return animData;
		}

		/// <summary>アニメーションを削除する</summary>
		public void deleteAnimData(AnimDataBase animData)
		{
			deleteInstance(animData);
		}

		/// <summary>グループ番号を指定してアニメーションを削除する</summary>
		public void deleteGroupAnimData(uint groupNumber)
		{
			deleteGroupInstance(groupNumber);
		}

		/// <summary>キーフレームアニメーションを取得する</summary>
		public KeyFrameAnimData getKeyFrameAnimData(uint uniqueId)
		{
			return getInstance(uniqueId) as KeyFrameAnimData;
		}

		/// <summary>アニメーションを取得する</summary>
		public AnimDataBase getAnimData(uint uniqueId)
		{
			return getInstance(uniqueId) as AnimDataBase;
		}

		/// <summary>グループ番号を指定してアニメーションを検索する</summary>
		public System.Collections.Generic.List<AnimDataBase> findGroupAnimData(uint groupNumber)
		{
			// This is a direct cast rather than as, so every instance in the group must be an
			// AnimDataBase or ConvertAll throws InvalidCastException.
			return findGroupInstance(groupNumber).ConvertAll<AnimDataBase>
			(
				(InstanceInterface instance)=>{ return (AnimDataBase)instance; }
			);
		}
	}
}
