/*
 * Finds the application's installation folder in the local-machine registry, then works out where
 * its Jet database file lives and builds an OLE DB connection string for it. Only the
 * parameterless constructor runs this lookup. The constructor that takes a directory just stores
 * that directory, so the connection string stays empty. Lookup failures are shown in message boxes
 * instead of being thrown, so a caller learns the database was not found by finding the connection
 * string still empty. The path getters add a trailing backslash when read and store it back in the
 * field, so file names can be appended directly.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ElroRix
{
    public class Utilities
    {
        /// <summary>
        /// Stays empty until a database file is found or a caller sets it through
        /// IXSATOConnectionString.
        /// </summary>
        private string ConnectionString = "";
        private string DatabasePath;
        /// <summary>
        /// Set by the second constructor, or by the lookup when it finds a database, which also
        /// uses it as its last place to look.
        /// </summary>
        private string dbSavedDirectory;
        private string InstallationDirectory = "";
        private string NetPath;

        public Utilities()
        {
            GetInstallDirectory();
        }

        public string IXSATOConnectionString
        {
            get { return ConnectionString; }
            set { ConnectionString = value; }
        }

        public string IXSATODatabasePath
        {
            get
            {
                // The value must be set and non-empty before it is read, because the check takes
                // its last character; for example, C:\Data is returned as C:\Data\.
                if (DatabasePath.Trim().Substring(DatabasePath.Length - 1, 1) != "\\")
                {
                    DatabasePath += "\\";
                }
                return DatabasePath;
            }
            set { DatabasePath = value; }
        }

        public string IXSATOInstallationDirectory
        {
            get
            {
                // Unlike the other path getters, this one returns an empty value unchanged, and
                // empty is what is left when the registry lookup fails.
                if (InstallationDirectory.Length > 0 &&
                    InstallationDirectory.Trim().Substring(InstallationDirectory.Length - 1, 1) != "\\")
                {
                    InstallationDirectory += "\\";
                }
                return InstallationDirectory;
            }
            set { InstallationDirectory = value; }
        }

        public string NetworkPath
        {
            get
            {
                if (NetPath.Trim().Substring(NetPath.Length - 1, 1) != "\\")
                {
                    NetPath += "\\";
                }
                return NetPath;
            }
            set { NetPath = value; }
        }

        /// <summary>
        /// Only stores the given folder and adds its trailing backslash; the registry lookup does
        /// not run, so the other paths and the connection string stay unset.
        /// </summary>
        public Utilities(string SavedDatabaseDirectory)
        {
            dbSavedDirectory = SavedDatabaseDirectory;
            if (dbSavedDirectory.Trim().Substring(dbSavedDirectory.Length - 1, 1) != "\\")
            {
                dbSavedDirectory += "\\";
            }
        }

        private void GetInstallDirectory()
        {
            string strInstallDirectory = "";
            try
            {
                RegistryPermission regPermission = new RegistryPermission(RegistryPermissionAccess.Read,
                                                                          "HKEY_LOCAL_MACHINE\\SOFTWARE\\Mellarex International\\IXSATO");

                // Asserting read access to just this key lets the registry read go ahead under
                // code access security even if callers further up the stack lack that permission.
                regPermission.Assert();
                RegistryKey local = Registry.LocalMachine;

                RegistryKey rk = local
                    .OpenSubKey("SOFTWARE\\Mellarex International\\IXSATO");

                if (rk != null)
                {
                    // GetValue returns the empty-string default when InstallDir is absent, so a
                    // missing value leaves the path empty.
                    if (rk.GetValue("InstallDir", string.Empty) != null)
                    {
                        strInstallDirectory = rk.GetValue("InstallDir", string.Empty).ToString();
                    }
                    rk.Close();
                    // The length check keeps Substring from being given -1 when the value is
                    // empty.
                    if (strInstallDirectory.Length > 0 &&
                        strInstallDirectory.Substring(strInstallDirectory.Length - 1, 1) != "\\")
                    {
                        strInstallDirectory += "\\";
                    }
                }

                // An empty or non-existent folder ends the lookup here with a message, and no
                // database search is made.
                if (strInstallDirectory == "" || (!Directory.Exists(strInstallDirectory)))
                {
                    MessageBox.Show(
                        "Unable to determine the IXSATO application installation directory.  If you have a single user license, please choose Options... from the Tools menu and select the database directory which should also be the installation directory. Site license users may need to reinstall the IXSATO application.  Please contact Techincal Support for more information.");
                }
                else if (Directory.Exists(strInstallDirectory))
                {
                    InstallationDirectory = strInstallDirectory;

                    // A NetworkPath.dat file takes precedence: when it exists, a local IXSATO.MDB in
                    // the install folder is not considered, even if no database is found at the
                    // network path.
                    if (File.Exists(strInstallDirectory + "NetworkPath.dat"))
                    {
                        string strText = File.ReadAllText(strInstallDirectory + "NetworkPath.dat");
                        // NetworkPath.dat holds its path on the first line; quote characters are
                        // removed from what is kept.
                        NetPath = strText.Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Replace("\"", "");

                        // Reading through the NetworkPath property adds the trailing backslash
                        // first, so a first line of \\server\share is checked as
                        // \\server\share\IXSATO.mdb.
                        if (File.Exists(NetworkPath + "IXSATO.mdb"))
                        {
                            ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + NetworkPath +
                                               "IXSATO.MDB";
                            dbSavedDirectory = NetworkPath;
                        }
                    }
                    else if (File.Exists(strInstallDirectory + "IXSATO.MDB"))
                    {
                        dbSavedDirectory = strInstallDirectory;
                        ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + strInstallDirectory +
                                           "IXSATO.MDB";
                    }
                    else if (File.Exists(dbSavedDirectory + "IXSATO.MDB"))
                    {
                        ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dbSavedDirectory + "IXSATO.MDB";
                    }
                    else
                    {
                        MessageBox.Show(
                            "Unable to determine the IXSATO application database directory.  Please select Options... under the Tools menu to select the database directory.");
                    }
                }
            }
            catch (UnauthorizedAccessException UA)
            {
                MessageBox.Show("Message: " + UA.Message + "\r\nData:" + UA.Data + "\r\nSource: " + UA.Source);
            }
            catch (System.Security.SecurityException SE)
            {
                MessageBox.Show("Permission Failed: " + SE.FirstPermissionThatFailed + "\r\nAction: " + SE.Action +
                                "\r\nMessage: " + SE.Message + "\r\nData:" + SE.Data);
            }
            catch (Exception Ex)
            {
                MessageBox.Show("Message: " + Ex.Message + "\r\nData:" + Ex.Data);
            }
        }
    }
}
