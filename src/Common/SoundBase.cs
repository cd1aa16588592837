/*
 * A derived list supplies, for each integer number, a name and a PARAM with priority, volume and
 * loop flag, and a count through getDataNum.
 */
using UnityEngine;

namespace Common
{
    //! サウンドリストの基底クラス.
	public abstract class SoundListBase
	{
		//! 用途ごとのUnityパラメーター情報.
		public class PARAM
		{
			//! コンストラクタ.
			public PARAM(byte pri, ushort vol, bool loop)
			{
				Pri = pri;
				Vol = vol;
				Loop = loop;
			}

			public byte Pri;
			public ushort Vol;
			public bool Loop;
		}

		public abstract string getName(int no);
		public abstract PARAM getParam(int no);
		public abstract int getDataNum();
	}
}
