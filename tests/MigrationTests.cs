/*
 * Drives the migration form, which copies one department's data and settings from an older
 * installation into a newer one and copies settings files chosen by extension. Ui.Install builds
 * each installation from SQL. OpenMigrate fills both paths and runs the Leave handlers until the
 * department list binds, SelectDepartment picks a department by its display text, and the Migrate
 * helper clicks Migrate while answering the password prompt. Results are read from the new
 * database with Ui.Rows and from the open Progress form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using IXSATO_Migration;
using Xunit;

namespace Tests
{
    public class MigrationTests
    {
        /// <summary>
        /// Surgery holds Ann and Bob and Radiology holds Cy, so migrating Surgery must carry two
        /// employees, three schedule rows, one day type and one department day.
        /// </summary>
        private const string OldData =
            "UPDATE Application SET BigBoss='boss', FromName='Old Sender', CopySender=2, ReportPreview='1';" +
            "INSERT INTO Department VALUES (1, 'Surgery'), (2, 'Radiology');" +
            "INSERT INTO Employee VALUES (1, 'Ann', 'Able', 'ann@x.test', 'RN', 0, 1, 1), (2, 'Bob', 'Baker', 'bob@x.test', 'LPN', 1, 1, 1), (3, 'Cy', 'Cole', 'cy@x.test', 'RN', 0, 2, 1);" +
            "INSERT INTO [Day Schedule] (Employee, [Day Julian], Start1, End1) VALUES (1, 46000, 28, 60), (1, 46001, 32, 64), (2, 46000, 36, 68), (3, 46000, 28, 60);" +
            "INSERT INTO [Day Types] VALUES (1, 1, 'Weekday'), (2, 1, 'Other');" +
            "INSERT INTO [Department Day] ([Dep Number], [Day Julian], [Day Type], Workload) VALUES (1, 46000, 1, 12.5), (2, 46000, 1, 3);";

        // The new installation already holds a department, so migrated rows take new numbers.
        private const string NewData = "INSERT INTO Department VALUES (1, 'Existing'); INSERT INTO Employee VALUES (5, 'Ed', 'Existing', '', 'RN', 0, 1, 1);";

        /// <summary>
        /// Turns data migration on, sets both paths, and runs both Leave handlers inside Answering,
        /// which must see no dialog, until the department list is bound.
        /// </summary>
        private static Migrate OpenMigrate(string oldDir, string newDir)
        {
            Migrate form = new Migrate();
            form.Show();
            Ui.Get<CheckBox>(form, "chkData").Checked = true;
            Ui.Get<TextBox>(form, "txtPathNew").Text = newDir;
            Ui.Get<TextBox>(form, "txtPathOld").Text = oldDir;
            ListBox list = Ui.Get<ListBox>(form, "lstDepartments");
            Assert.Empty(Ui.Answering(() =>
            {
                Ui.Click(form, "txtPathOld_Leave");
                // A second validation while the department list loads.
                Ui.Click(form, "txtPathNew_Leave");
                Ui.WaitFor(() => list.DataSource != null);
            }));
            return form;
        }

        private static void SelectDepartment(Migrate form, string name)
        {
            ListBox list = Ui.Get<ListBox>(form, "lstDepartments");
            list.SetSelected(list.FindStringExact(name), true);
        }

        private static List<string> Migrate(Migrate form, string password)
        {
            // A Password form gets the given text and an OK click; every other form gets a null
            // answer. The (Action) cast gives the conditional operator a type for its null branch.
            return Ui.Answering(() => Ui.Click(form, "cmdMigrate_Click"), f => !(f is Password) ? (Action)null : () =>
            {
                f.Controls["txtPassword"].Text = password;
                ((Button)f.Controls["cmdOK"]).PerformClick();
            });
        }

        [Fact]
        public void MigratesChosenDepartmentWithNewNumbersAndSettings()
        {
            string oldDir = Ui.Install(9, OldData);
            string newDir = Ui.Install(11, NewData);
            Migrate form = OpenMigrate(oldDir, newDir);
            // Departments are listed by name, Radiology before Surgery, not by number.
            Assert.Equal(new[] { "Radiology", "Surgery" }, new[] { Ui.Get<ListBox>(form, "lstDepartments").GetItemText(Ui.Get<ListBox>(form, "lstDepartments").Items[0]), Ui.Get<ListBox>(form, "lstDepartments").GetItemText(Ui.Get<ListBox>(form, "lstDepartments").Items[1]) });
            SelectDepartment(form, "Surgery");
            Assert.True(Ui.Get<Button>(form, "cmdMigrate").Enabled);

            List<string> seen = Migrate(form, "boss");

            // The password prompt is the only dialog, and the right password lets the migration
            // run.
            Assert.StartsWith("IXSATO Password", Assert.Single(seen));
            // The existing department 1 keeps its number, so Surgery moves from 1 to 2, and its
            // day type and department day rows follow it to department 2.
            Assert.Equal(new[] { "1|Existing", "2|Surgery" }, Ui.Rows(newDir, "SELECT * FROM Department ORDER BY 1"));
            Assert.Equal(new[] { "2|1|Weekday" }, Ui.Rows(newDir, "SELECT * FROM [Day Types]"));
            Assert.Equal(new[] { "2|46000|1|12.5" }, Ui.Rows(newDir, "SELECT [Dep Number], [Day Julian], [Day Type], Workload FROM [Department Day]"));
            // Employee numbers continue after the existing employee 5: Ann 1 becomes 6 and Bob 2
            // becomes 7, and their schedule rows are renumbered the same way. Cy, in Radiology, is
            // not copied.
            Assert.Equal(new[] { "6|Able|2", "7|Baker|2" }, Ui.Rows(newDir, "SELECT Employee, [Last Name], [Dep Number] FROM Employee WHERE Employee > 5 ORDER BY 1"));
            Assert.Equal(new[] { "6|46000|28|60", "6|46001|32|64", "7|46000|36|68" }, Ui.Rows(newDir, "SELECT Employee, [Day Julian], Start1, End1 FROM [Day Schedule] ORDER BY 1, 2"));
            // The Application row keeps the new database version 11 but takes BigBoss, FromName,
            // CopySender and ReportPreview from the old row.
            Assert.Equal(new[] { "11|boss|Old Sender|2|1" }, Ui.Rows(newDir, "SELECT [DB Version], BigBoss, FromName, CopySender, ReportPreview FROM Application"));
            Form progress = Assert.Single(Ui.OpenForms(), f => f is Progress);
            Assert.Equal("Migration Completed", progress.Text);
            Assert.True(progress.Controls["lblCompleted"].Visible);
            progress.Close();
            form.Close();
        }

        [Fact]
        public void WrongPasswordStopsMigration()
        {
            string oldDir = Ui.Install(9, OldData);
            string newDir = Ui.Install(11, null);
            Migrate form = OpenMigrate(oldDir, newDir);
            SelectDepartment(form, "Surgery");

            List<string> seen = Migrate(form, "guess");

            // A wrong password gives two dialogs, the second again the password prompt, and leaves
            // the new Department table empty with no Progress form.
            Assert.Equal(2, seen.Count);
            Assert.StartsWith("IXSATO Password", seen[1]);
            Assert.Empty(Ui.Rows(newDir, "SELECT * FROM Department"));
            Assert.DoesNotContain(Ui.OpenForms(), f => f is Progress);
            form.Close();
        }

        [Fact]
        public void CopiesSettingsFiles()
        {
            string oldDir = Ui.Install(9, null);
            string newDir = Ui.Install(11, null);
            // Nine of these extensions are expected in the new folder; j.txt is not.
            foreach (string name in new[] { "a.dat", "b.sft", "c.emp", "d.Lon", "e.sho", "f.one", "g.gra", "h.bar", "i.dep", "j.txt" })
            {
                File.WriteAllText(Path.Combine(oldDir, name), name);
            }
            Migrate form = OpenMigrate(oldDir, newDir);
            Ui.Get<CheckBox>(form, "chkData").Checked = false;
            Ui.Get<CheckBox>(form, "chkFiles").Checked = true;
            Assert.True(Ui.Get<Button>(form, "cmdMigrate").Enabled);

            // With only files chosen, no password is asked and no dialog appears.
            Assert.Empty(Migrate(form, null));

            Assert.Equal("g.gra", File.ReadAllText(Path.Combine(newDir, "g.gra")));
            // Subtracting one discounts the single file the new folder holds besides the nine
            // copied ones.
            Assert.Equal(9, Directory.GetFiles(newDir, "*.*").Length - 1);
            Assert.False(File.Exists(Path.Combine(newDir, "j.txt")));
            // The forms are copied into a list first, so closing one does not change the
            // collection being walked.
            foreach (Form f in new List<Form>(Ui.OpenForms()))
            {
                if (f is Progress) { f.Close(); }
            }
            form.Close();
        }

        /// <summary>
        /// Old versions 7 and 10 are refused when the old path is left. With old version 8, the new
        /// version 10 is refused only when Migrate is clicked.
        /// </summary>
        [Theory]
        [InlineData(10, 11, "Previous IXSATO Database Validation")]
        [InlineData(7, 11, "Previous IXSATO Database Validation")]
        [InlineData(8, 10, "New IXSATO Database Validation")]
        public void RefusesDatabaseVersionsOutsideTheRange(int oldVersion, int newVersion, string refusal)
        {
            string oldDir = Ui.Install(oldVersion, null);
            string newDir = Ui.Install(newVersion, null);
            Migrate form = new Migrate();
            form.Show();
            Ui.Get<TextBox>(form, "txtPathOld").Text = oldDir;
            Ui.Get<TextBox>(form, "txtPathNew").Text = newDir;

            // Any old version other than 8 goes to txtPathOld_Leave. For example, 10 makes
            // oldVersion > 8 true; 8 passes that check, so the new version is tested through
            // cmdMigrate_Click.
            List<string> seen = Ui.Answering(() => Ui.Click(form, oldVersion > 8 || oldVersion < 8 ? "txtPathOld_Leave" : "cmdMigrate_Click"));

            Assert.StartsWith(refusal, Assert.Single(seen));
            form.Close();
        }

        [Fact]
        public void ValidateFormFlagsMissingAndSameFolders()
        {
            string dir = Ui.Install(9, null);
            Migrate form = new Migrate();
            form.Show();
            Ui.Get<CheckBox>(form, "chkFiles").Checked = true;
            // A missing old folder fails validation and shows lblOld.
            Ui.Get<TextBox>(form, "txtPathOld").Text = dir + "-missing";
            Assert.False((bool)Ui.Call(form, "ValidateForm"));
            Assert.True(Ui.Get<Label>(form, "lblOld").Visible);

            Ui.Get<TextBox>(form, "txtPathOld").Text = dir;
            // Using the same folder for old and new fails with one Validate Form dialog, while
            // lblOld is hidden again.
            Ui.Get<TextBox>(form, "txtPathNew").Text = dir;
            bool valid = true;
            List<string> seen = Ui.Answering(() => valid = (bool)Ui.Call(form, "ValidateForm"));
            Assert.False(valid);
            Assert.False(Ui.Get<Label>(form, "lblOld").Visible);
            Assert.StartsWith("Validate Form", Assert.Single(seen));
            form.Close();
        }
    }
}
