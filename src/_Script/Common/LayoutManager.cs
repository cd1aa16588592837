/*
 * Keeps a fixed table from LayoutId to the LayoutBase subclass for each screen, plus prefabs and
 * implement types that callers register per ID at runtime. changeLayout keeps at most one layout
 * on each LayoutLayer: the layer becomes the new instance's unique ID and the LayoutId becomes its
 * group number. An existing layout on that layer is either reused or deleted first. Sorting orders
 * are split into bands of LAYOUT_LAYER_UNIT_SORTING_ORDER per layer, and the static helpers
 * compute a layer's base order and a priority offset inside that band.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// レイアウトマネージャ
    /// </summary>
    public class LayoutManager : GameObjectInstanceManager
    {
        /// <summary>
        /// レイアウトＩＤ
        /// </summary>
        public enum LayoutId : uint
        {
            /// <summary>
            /// None has no entry in the info table, so asking changeLayout for it clears the layer
            /// and returns null. As group number 0, it is also never added to a group list by
            /// registerInstanceToMap.
            /// </summary>
            None                     = 0u,
            WallpaperBlind           = 1u,
            MenuHeader               = 2u,
            BannerFooter             = 3u,
            Logo                     = 4u,
            Title                    = 5u,
            Ingame                   = 6u,
            Pause                    = 7u,
            About                    = 8u,
            HowToPlay                = 9u,
            SoundSettings            = 10u,
            FacilityIntroduction     = 11u,
            RetryConfirmation        = 12u,
            GiveUpConfirmation       = 13u,
        };

        /// <summary>
        /// レイアウト情報
        /// </summary>
        public class LayoutInfo
        {
            private System.Type m_LayoutClassType = null;   // レイアウトクラスタイプ

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="layoutClassType"></param>
            internal LayoutInfo(System.Type layoutClassType)
            {
                m_LayoutClassType = layoutClassType;
            }

            /// <summary>
            /// レイアウトクラスタイプを取得
            /// </summary>
            /// <returns></returns>
            public System.Type getLayoutClassType()
            {
                return m_LayoutClassType;
            }
        }

        /// <summary>
        /// レイアウトレイヤー
        /// </summary>
        public enum LayoutLayer : uint
        {
            /// <summary>
            /// Layer values start at 1, so no layer maps to unique ID 0, which
            /// InstanceManager.assignUniqueId treats as a request for an automatic ID. The lowest
            /// base sorting order is therefore 1000.
            /// </summary>
            Main    = 1u,
            Header  = 2u,
            Footer  = 3u,
            Mask    = 4u,
            Popup   = 5u,
        }
        
        public static readonly int LAYOUT_LAYER_UNIT_SORTING_ORDER = 1000;

        public static readonly ushort LAYOUT_DISPLAY_PRIORITY_MIN = (ushort)0;
        /// <summary>
        /// Evaluates to 999, the highest priority that still stays inside one layer's band.
        /// </summary>
        public static readonly ushort LAYOUT_DISPLAY_PRIORITY_MAX = (ushort)(LAYOUT_LAYER_UNIT_SORTING_ORDER - 1);

        /// <summary>レイアウト情報テーブル</summary>
        private Dictionary<LayoutId, LayoutInfo>                m_LayoutInfoTable = null;
        
        /// <summary>レイアウトプレハブマップ</summary>
        private Dictionary<LayoutId, UnityEngine.Object>        m_LayoutPrefabMap = null;
        /// <summary>レイアウト処理実装インスタンスマップ</summary>
        private Dictionary<LayoutId, System.Type>               m_LayoutImplementClassTypeMap = null;

        public LayoutManager(MainFrame mainFrame)
            : base(mainFrame)
        {
            // Every ID except None has a layout class here; any ID missing from this table makes
            // changeLayout return null.
            m_LayoutInfoTable = new Dictionary<LayoutId, LayoutInfo>() {
                { LayoutId.WallpaperBlind,   new LayoutInfo(typeof(WallpaperBlindLayout)) },
                { LayoutId.MenuHeader,       new LayoutInfo(typeof(MenuHeaderLayout)) },
                { LayoutId.BannerFooter,     new LayoutInfo(typeof(BannerFooterLayout)) },
                { LayoutId.Logo,             new LayoutInfo(typeof(LogoLayout)) },
                { LayoutId.Title,            new LayoutInfo(typeof(TitleLayout)) },
                { LayoutId.Ingame,           new LayoutInfo(typeof(IngameLayout)) },
                { LayoutId.Pause,            new LayoutInfo(typeof(PauseLayout)) },
                { LayoutId.About,            new LayoutInfo(typeof(AboutLayout)) },
                { LayoutId.HowToPlay,        new LayoutInfo(typeof(HowToPlayLayout)) },
                { LayoutId.SoundSettings,    new LayoutInfo(typeof(SoundSettingsLayout))},
                { LayoutId.FacilityIntroduction, new LayoutInfo(typeof(FacilityIntroductionLayout))},
                { LayoutId.RetryConfirmation, new LayoutInfo(typeof(RetryConfirmationLayout))},
                { LayoutId.GiveUpConfirmation, new LayoutInfo(typeof(GiveUpConfirmationLayout))},
            };

            m_LayoutPrefabMap = new Dictionary<LayoutId, UnityEngine.Object>();
            m_LayoutImplementClassTypeMap = new Dictionary<LayoutId, System.Type>();
        }

        /// <summary>
        /// レイアウトプレハブを設定
        /// </summary>
        /// <param name="layoutId"></param>
        /// <param name="layoutPrefab"></param>
        public void setLayoutPrefab(LayoutId layoutId, UnityEngine.Object layoutPrefab)
        {
            // A later call for the same ID replaces the earlier prefab.
            m_LayoutPrefabMap[layoutId] = layoutPrefab;
        }

        /// <summary>
        /// レイアウトプレハブを取得
        /// </summary>
        /// <param name="layoutId"></param>
        /// <returns></returns>
        public UnityEngine.Object getLayoutPrefab(LayoutId layoutId)
        {
            // Returns null for an ID with no registered prefab instead of throwing.
            UnityEngine.Object layoutPrefab = null;
            if (m_LayoutPrefabMap.ContainsKey(layoutId))
            {
                layoutPrefab = m_LayoutPrefabMap[layoutId];
            }
            return layoutPrefab;
        }

        /// <summary>
        /// レイアウトインプリメントクラスタイプを設定
        /// </summary>
        /// <param name="layoutId"></param>
        /// <param name="layoutImplementClassType"></param>
        public void setLayoutImplementClassType(LayoutId layoutId, System.Type layoutImplementClassType)
        {
            m_LayoutImplementClassTypeMap[layoutId] = layoutImplementClassType;
        }

        /// <summary>
        /// レイアウトインプリメントクラスタイプを取得
        /// </summary>
        /// <param name="layoutId"></param>
        /// <returns></returns>
        public System.Type getLayoutImplementClassType(LayoutId layoutId)
        {
            // A null result means LayoutBase.initialize creates no implement, and its notify calls
            // then do nothing.
            System.Type layoutImplementClassType = null;
            if (m_LayoutImplementClassTypeMap.ContainsKey(layoutId))
            {
                layoutImplementClassType = m_LayoutImplementClassTypeMap[layoutId];
            }
            return layoutImplementClassType;
        }

        /// <summary>
        /// レイアウト切り替え
        /// </summary>
        /// <param name="layoutLayer"></param>
        /// <param name="layoutId"></param>
        /// <param name="force">強制的に切り替えるのかどうか</param>
        /// <param name="optionParameter"></param>
        /// <returns></returns>
        public LayoutBase changeLayout(LayoutLayer layoutLayer, LayoutId layoutId, bool force = false, object optionParameter = null)
        {
            // 生成済みのGameObjectレイアウトを取得
            LayoutBase oldLayout = getCurrentLayout(layoutLayer);

            // 生成済みの場合
            if (oldLayout != null)
            {
                // 強制的に切り替える場合は常に生成する
                if (force == false)
                {
                    // ＩＤが同じならそのまま切り替えなし
                    LayoutId oldLayoutId = oldLayout.getLayoutId();
                    // The option parameter is part of the identity check. object.Equals treats two
                    // nulls as equal, compares boxed values by value, and compares other objects
                    // through their Equals, which defaults to reference identity.
                    object oldOptionParameter = oldLayout.getOptionParameter();

                    if ((oldLayoutId == layoutId) &&
                        (object.Equals(oldOptionParameter, optionParameter) == true))
                    {
                        // With the same ID, an equal option parameter and no force, the existing
                        // instance is returned untouched, and its initialize does not run again.
                        return oldLayout;
                    }
                }

                // 既存のレイアウトを削除
                deleteInstance(oldLayout);
            }

            // 定義テーブルに定義されたGameObjectレイアウトを生成
            if (m_LayoutInfoTable.ContainsKey(layoutId) == false)
            {
                // The old layout has already been passed to deleteInstance, so an unknown ID
                // leaves the layer without a new layout. deleteInstance discards an instance only
                // when its reference count reaches zero.
                return null;
            }
            LayoutInfo layoutInfo = m_LayoutInfoTable[layoutId];

            // GameObject生成パラメータ生成
            UnityEngine.Object layoutPrefab = getLayoutPrefab(layoutId);

            // ＧｕｉＧａｍｅＯｂｊｅｃｔを生成
            LayoutBase newLayout = createGameObjectInstance(
                layoutInfo.getLayoutClassType(),    // クラスタイプ
                (uint)layoutLayer,                  // 一意ID
                (uint)layoutId,                     // グループ番号
                null,                               // キャンバス解像度固定
                null,                               // キャンバスのみ生成
                layoutPrefab,                       // Prefab
                optionParameter                     // オプション引数
            ) as LayoutBase;

            // Null if the created instance is not a LayoutBase.
            return newLayout;
        }

        /// <summary>
        /// 生成済みの指定レイヤーのレイアウトを取得
        /// </summary>
        /// <param name="layoutLayer"></param>
        /// <returns></returns>
        public LayoutBase getCurrentLayout(LayoutLayer layoutLayer)
        {
            // Null when nothing is registered under the layer's unique ID, or when that instance
            // is not a LayoutBase.
            return (getInstance((uint)layoutLayer)as LayoutBase);
        }

        /// <summary>
        /// レイアウトレイヤーに基づくソーティングオーダーを取得
        /// </summary>
        /// <param name="layoutLayer"></param>
        /// <returns></returns>
        public static int getLayoutLayerBaseSortingOrder(LayoutLayer layoutLayer)
        {
            // Example: Header (2) gives 2 * 1000 = 2000, and Popup (5) gives 5000.
            int sortingOrder = ((int)layoutLayer * LAYOUT_LAYER_UNIT_SORTING_ORDER);
            return sortingOrder;
        }

        /// <summary>
        /// レイアウトGameObjectのソーティングオーダーを算出
        /// </summary>
        /// <param name="gameObject">GameObject</param>
        /// <param name="priority">同一レイヤーの表示優先度</param>
        /// <returns></returns>
        public static int calculateLayoutGameObjectSortingOrder(GameObject gameObject, ushort priority)
        {
            int sortingOrder = 0;
            if (gameObject != null)
            {
                // GetComponentInParent starts at the object itself, so a Canvas on the object is
                // found before any ancestor's Canvas.
                Canvas canvas = gameObject.transform.GetComponentInParent<Canvas>();
                // When the Canvas found sits on the object itself and the object has a parent, the
                // search restarts from the parent. The enclosing Canvas then decides the band.
                if ((canvas != null) && (canvas.gameObject == gameObject) && (canvas.transform.parent != null))
                {
                    // 子キャンバスリサイザーとして使われている場合がある
                    canvas = canvas.transform.parent.GetComponentInParent<Canvas>();
                }

                if (canvas != null)
                {
                    // Integer division drops the priority part of the canvas order, for example
                    // 3042 / 1000 * 1000 = 3000.
                    sortingOrder = (canvas.sortingOrder / LAYOUT_LAYER_UNIT_SORTING_ORDER) * LAYOUT_LAYER_UNIT_SORTING_ORDER;
                }
            }

            // Priority is clamped to 0..999, so 1500 becomes 999 and the result stays in its band,
            // for example 3000 + 999 = 3999. With a null object or no Canvas, the result is just
            // the clamped priority.
            sortingOrder += Math.Min(Math.Max(priority, LAYOUT_DISPLAY_PRIORITY_MIN), LAYOUT_DISPLAY_PRIORITY_MAX);

            return sortingOrder;
        }
    }
}
