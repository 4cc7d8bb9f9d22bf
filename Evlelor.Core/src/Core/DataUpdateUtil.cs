/*
 * Runs a sync import for the current client and compares the "db_version" constant before and
 * after. When it changed and DBManager.CheckDBIntegrity returns false, the stored version is reset
 * to '0' and the import runs once more.
 */
namespace Evlelor.Core
{
    using System.Json;

    public class DataUpdateUtil
    {
        public static void UpdateData() {
            // Read before Import so the comparison below can tell whether the import changed it.
            string dbBundleVersion = Constants.GetStringConstant("db_version");
               
            SyncParser parser = new SyncParser();
            parser.Import(ClientService.ClientId);

            // После синхронизации обновим версию
            string dbLoadedVersion = Constants.GetStringConstant("db_version");

            // И целостность БД
            if (dbBundleVersion != dbLoadedVersion && !DBManager.CheckDBIntegrity())
            {
                // Если результат не удовлетворителен

                // Сбрасываем версию 
                DBManager.Execute("UPDATE constants SET `value` = '0' WHERE `key`='db_version'");

                //... и пробуем синхронизировать еще раз
                parser.Import(ClientService.ClientId);

                if (!DBManager.CheckDBIntegrity())
                {
                }
            }
        }
    }
}
