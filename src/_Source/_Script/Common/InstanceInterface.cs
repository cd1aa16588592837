namespace Common
{
    /// <summary>
    /// インスタンスインターフェース(インスタンスマネージャが管理するインスタンス)
    /// </summary>
    public interface InstanceInterface
    {
        /// <summary>
        /// ユニークＩＤを取得
        /// </summary>
        uint getUniqueId();

        /// <summary>
        /// グループ番号を取得
        /// </summary>
        uint getGroupNumber();

        /// <summary>
        /// 参照計数を取得
        /// </summary>
        uint getReferenceCount();

        /// <summary>
        /// 参照計数デクリメント
        /// </summary>
        void decrementReferenceCount();

        /// <summary>
        /// 削除済みとしてマーク
        /// </summary>
        void discard();

        /// <summary>
        /// 削除済みかどうか
        /// </summary>
        bool isDiscard();

        /// <summary>
        /// 解放
        /// </summary>
        void release();

        /// <summary>
        /// 停止
        /// </summary>
        void shutdown();
    }
}
