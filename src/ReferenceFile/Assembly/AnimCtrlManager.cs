/*
 * Wraps the base instance manager so that it creates, finds and deletes only animation controls.
 * Creation first checks that the requested type derives from AnimCtrlBase, then hands the work to
 * createSimpleInstance. Lookups cast the base results back to AnimCtrlBase. Controls are found by
 * unique ID or handled together by group number.
 */
using System;
using System.Collections.Generic;

///	@file		AnimCtrlManager.cs
///	@brief		アニメーションコントロールのマネージャクラス。

namespace Common {
	/// アニメーションコントロールのマネージャクラス。
	///
	public class AnimCtrlManager : SimpleInstanceManager
	{
		/// @brief	コンストラクタ
		public AnimCtrlManager( MainFrame mainFrame ) : base( mainFrame )
		{
		}

		/// アニメーションコントロールを作成する。
		///
		public KeyFrameAnimCtrl createKeyFrameAnimCtrl( uint uniqueId , uint groupNumber , object optionParameter = null )
		{
			// Through `as`, this returns null when creation returns null or yields some other
			// AnimCtrlBase subclass.
			return createAnimCtrl( typeof( KeyFrameAnimCtrl ) , uniqueId , groupNumber , optionParameter ) as KeyFrameAnimCtrl;
		}

		/// アニメーションコントロールを作成する。
		///
		public AnimCtrlBase createAnimCtrl( Type animCtrlClassType , uint uniqueId , uint groupNumber , object optionParameter = null )
		{
			// A null type also fails this check, so it returns null rather than throwing.
			if( !typeof( AnimCtrlBase ).IsAssignableFrom( animCtrlClassType ) ){
				// 作成しようとするアニメーションコントロールのクラスタイプが、
				// AnimCtrlBase を継承していなければエラー。
				return null;
			}

			AnimCtrlBase animCtrl = createSimpleInstance( animCtrlClassType , uniqueId , groupNumber , optionParameter ) as AnimCtrlBase;

			return animCtrl;
		}

		/// アニメーションコントロールを破棄する。
		///
		public void deleteAnimCtrl( AnimCtrlBase animCtrl )
		{
			deleteInstance( animCtrl );
		}

		/// 指定したグループに属している、アニメーションコントロールを破棄する。
		///
		public void deleteGroupAnimCtrl( uint groupNumber )
		{
			deleteGroupInstance( groupNumber );
		}

		/** @brief	アニメーションコントロールを検索する
		 *
		 *	@param	uniqueId	検索するアニメーションコントロールのユニークID。
		 *	@retval				アニメーションコントロール。
		 */
		public AnimCtrlBase getAnimCtrl(  uint uniqueId  )
		{
			// An instance that is not an AnimCtrlBase comes back as null, not as an exception.
			return getInstance( uniqueId ) as AnimCtrlBase;
		}

		/// 指定したグループに属している、アニメーションコントロールを検索する。
		///
		public List< AnimCtrlBase > findGroupAnimCtrl(  uint groupNumber  )
		{
			return findGroupInstance( groupNumber ).ConvertAll< AnimCtrlBase >( delegate( InstanceInterface instance ) {
				// Unlike the `as` casts elsewhere, this hard cast throws if the group holds any
				// non-AnimCtrlBase instance.
				return (AnimCtrlBase)instance; 
			}  );
		}
	}
}
