/*
 * Shared test helpers. They locate the folder that holds stubs, build a new installation with a
 * bash script, and run SQL against its SQLite database. They also reach private fields and methods
 * of forms through reflection and answer modal windows while an action runs. Install returns the
 * folder that Exec and Rows then take as dir. The tests in this assembly run one at a time, so
 * OpenForms holds only the running test's windows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Test helpers: installations made by the installer stand-in, and form access.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Computed once, when Ui is first used.
        /// </summary>
        public static readonly string Root = FindRoot();

        private static string FindRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                // TrimEnd strips BaseDirectory's trailing slash; otherwise
                // GetDirectoryName("/a/b/") would return "/a/b" and the loop would not move up.
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return dir;
        }

        /// <summary>Runs the installer stand-in into a new folder and runs the given SQL on its database.</summary>
        public static string Install(int version, string sql)
        {
            // A hyphen-free GUID gives each installation its own folder under the temp path.
            string dir = Path.Combine(Path.GetTempPath(), "ixsato-" + Guid.NewGuid().ToString("N"));
            // The script gets the folder and the version as arguments, and the quotes keep paths
            // that contain spaces as single arguments.
            ProcessStartInfo psi = new ProcessStartInfo("bash", "\"" + Path.Combine(Root, "stubs", "install-ixsato.sh") + "\" \"" + dir + "\" " + version);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process p = Process.Start(psi);
            // Output is drained before WaitForExit, so a full pipe cannot stall the script while
            // this waits.
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0)
            {
                throw new Exception("install-ixsato.sh failed");
            }
            // A null sql skips the database step.
            if (sql != null)
            {
                Exec(dir, sql);
            }
            return dir;
        }

        public static void Exec(string dir, string sql)
        {
            using (SqliteConnection cn = new SqliteConnection("Data Source=" + Path.Combine(dir, "IXSATO.MDB")))
            {
                cn.Open();
                new SqliteCommand(sql, cn).ExecuteNonQuery();
            }
        }

        public static List<string> Rows(string dir, string sql)
        {
            List<string> rows = new List<string>();
            using (SqliteConnection cn = new SqliteConnection("Data Source=" + Path.Combine(dir, "IXSATO.MDB")))
            {
                cn.Open();
                using (SqliteDataReader rd = new SqliteCommand(sql, cn).ExecuteReader())
                {
                    while (rd.Read())
                    {
                        object[] v = new object[rd.FieldCount];
                        rd.GetValues(v);
                        rows.Add(string.Join("|", v));
                    }
                }
            }
            return rows;
        }

        public static T Get<T>(object o, string name)
        {
            // Searches only the runtime type's own and public fields, so a wrong name makes
            // GetField return null and the cast line throws NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // When o is a Type, its static methods are found, and Invoke ignores the target for
            // them.
            MethodInfo m = (o as Type ?? o.GetType()).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static);
            try
            {
                return m.Invoke(o, args);
            }
            catch (TargetInvocationException ex)
            {
                // Unwraps the reflection wrapper, so a test sees the handler's own exception.
                throw ex.InnerException;
            }
        }

        public static void Click(object form, string handler)
        {
            // Passes the form as sender and empty event args, matching the usual WinForms handler
            // signature.
            Call(form, handler, form, EventArgs.Empty);
        }

        /// <summary>
        /// Runs an action while a timer answers each modal window that opens (a MessageBox, a
        /// dialog): its caption and texts are recorded, then the answer's action for it runs, or
        /// it is closed where the answer gives none.
        /// </summary>
        public static List<string> Answering(Action action, Func<Form, Action> answer = null)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread, including inside a modal window's own
            // message loop, so it can answer while the action is blocked.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                foreach (Form f in new List<Form>(OpenForms()))
                {
                    // handled.Add is true only the first time, so a window still open at the next
                    // tick is not recorded twice.
                    if (f.Modal && f.Visible && handled.Add(f))
                    {
                        // A window whose type has a private msgbox_text field is reported by that
                        // text; any other window is reported by the texts of all its controls.
                        FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        seen.Add(f.Text + ": " + (message != null ? message.GetValue(f) : Texts(f)));
                        Action a = answer == null ? null : answer(f);
                        // The answer is posted to run after the tick returns, so it does not run
                        // inside the tick handler.
                        f.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                (a ?? f.Close)();
                            }
                            catch (Exception ex)
                            {
                                // A failing answer closes its window, so that the test fails instead of waiting.
                                seen.Add(ex.Message);
                                f.Close();
                            }
                        }));
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Runs even when the action throws, so the timer never goes on answering windows
                // of later code.
                timer.Stop();
                timer.Dispose();
            }
            return seen;
        }

        /// <summary>Writes every bound control's value to its data source, as leaving each field does.</summary>
        public static void WriteBindings(Control root)
        {
            foreach (Binding b in root.DataBindings)
            {
                // Pushes each control's current value into its bound source without waiting for
                // focus to leave.
                b.WriteValue();
            }
            foreach (Control child in root.Controls)
            {
                WriteBindings(child);
            }
        }

        public static IEnumerable<Form> OpenForms()
        {
            // Turns the non-generic Application.OpenForms into a typed sequence that LINQ can use.
            foreach (Form f in Application.OpenForms)
            {
                yield return f;
            }
        }

        private static string Texts(Control c)
        {
            string s = "";
            foreach (Control child in c.Controls)
            {
                // Depth-first: each child's text, a space, then its own children's texts.
                s += child.Text + " " + Texts(child);
            }
            return s;
        }

        /// <summary>Pumps messages until the condition holds or ten seconds pass.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            // Returns silently when time runs out, so the caller must check the condition again.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
