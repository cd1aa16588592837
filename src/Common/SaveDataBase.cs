/*
 * Base for save data objects handled as SimpleInstance objects, plus a manager that creates, looks
 * up and deletes them by unique id or group number. Save files are placed under
 * Application.persistentDataPath through makeSaveFilePath. initialize always calls resetData, so
 * each object starts from its defaults.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /*!
     * @brief セーブデータ基底クラス.
     */
    public abstract class SaveDataBase : SimpleInstance
    {
        //! セーブデータをリセットする.
        public abstract void resetData();

        //! コンストラクタ.
        protected SaveDataBase()
        {
        }

        //! セーブデータマネージャーを取得する.
        public SaveDataManager getSaveDataManager()
        {
            // Returns null when the owning manager is not a SaveDataManager.
            return getInstanceManager() as SaveDataManager;
        }

        //! セーブファイルのパスを作る.
        public static string makeSaveFilePath(string filePath)
        {
            string saveDirectory = getSaveDirectoryPath();
            string saveFilePath = Path.Combine(saveDirectory, filePath);
            return saveFilePath;
        }

        //! セーブファイルを配置するディレクトリのパスを取得する.
        public static string getSaveDirectoryPath()
        {
            string persistentDataPath = Application.persistentDataPath;
            // Makes the returned directory always end in the platform separator: a path that
            // already ends in one is returned unchanged, and any other path gets one appended.
            if (persistentDataPath[persistentDataPath.Length - 1] != Path.DirectorySeparatorChar)
            {
                persistentDataPath += new string(Path.DirectorySeparatorChar, 1);
            }
            return persistentDataPath;
        }

        //! 初期化.
        public override void initialize()
        {
            base.initialize();
            // resetData runs after the base initialization, so a derived class has default values
            // before any file is read.
            resetData();
        }

        //! 解放.
        public override void release()
        {
            base.release();
        }
    }

    /*!
     * @brief セーブデータマネージャー.
     */
    public class SaveDataManager : SimpleInstanceManager
    {
        //! コンストラクタ.
        public SaveDataManager(MainFrame mainFrame)
            : base(mainFrame)
        {
        }

        //! セーブデータを作成する.
        public SaveDataBase createSaveData(Type saveDataClassType, uint uniqueId, uint groupNumber, object optionParameter = null)
        {
            // Refuses any type that is not SaveDataBase or derived from it, returning null without
            // creating anything.
            if (!(typeof(SaveDataBase).IsAssignableFrom(saveDataClassType)))
            {
                return null;
            }

            return createSimpleInstance(saveDataClassType, uniqueId, groupNumber, optionParameter) as SaveDataBase;
        }

        //! セーブデータを破棄する.
        public void deleteSaveData(SaveDataBase saveData)
        {
            deleteInstance(saveData);
        }

        //! グループセーブデータを破棄する.
        public void deleteGroupSaveData(uint groupNumber)
        {
            deleteGroupInstance(groupNumber);
        }

        //! セーブデータを取得する.
        public SaveDataBase getSaveData(uint uniqueId)
        {
            return getInstance(uniqueId) as SaveDataBase;
        }

        //! グループセーブデータを検索する.
        public List<SaveDataBase> findGroupSaveData(uint groupNumber)
        {
            // Uses a direct cast, unlike the as-cast in getSaveData, so every instance in the
            // group must be a SaveDataBase.
            return findGroupInstance(groupNumber).ConvertAll(delegate (InstanceInterface instance)
            {
                return (SaveDataBase)instance;
            }
            );
        }
    }
}
