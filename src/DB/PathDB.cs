/*
 * Builds the on-device storage locations from the parent of the user's Personal folder and creates
 * that folder when it is missing. MakeDB must run before PathDBAgen or PathDBTiket, which rebuild
 * their paths from the directory it sets.
 */
using System;
using System.IO;

namespace RenreTix.DB
{
    static class PathDB
    {
        private static string m_privateDataDir;
        public static string DBAgen, DBTiket, DBLog, DBWeb;

        internal static void MakeDB()
        {
            m_privateDataDir = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.Personal));

           

            if (!Directory.Exists(m_privateDataDir))
            {
                Directory.CreateDirectory(m_privateDataDir);
            }
            DBAgen = Path.Combine(m_privateDataDir, "Agen");
            DBTiket = Path.Combine(m_privateDataDir, "Tiket");
            DBLog = Path.Combine(m_privateDataDir, "Log");
            DBWeb = Path.Combine(m_privateDataDir, "Web");
        }

        //agent
        internal static string PathDBAgen()
        {
            // If MakeDB has not run yet, m_privateDataDir is still null and Path.Combine throws
            // ArgumentNullException.
            return Path.Combine(m_privateDataDir, "Agen");
        }

        internal static string PathDBTiket()
        {
            return Path.Combine(m_privateDataDir, "Tiket");
        }
    }
}
