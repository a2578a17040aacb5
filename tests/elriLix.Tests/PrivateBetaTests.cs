using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using R = elriLix.Properties.Resources;

namespace elriLix.Tests
{
    /// <summary>Private betas: login, Basic auth against the stand-in, list, Get and Install.</summary>
    public class PrivateBetaTests
    {
        /// <summary>
        /// Fills the first two text boxes of the login dialog, in control order, with the name and
        /// the password, then clicks OK.
        /// </summary>
        static void Login(MainWindow w, string user, string password)
        {
            Form login = w.Dialog("frmLogin");
            w.OnUI(() =>
            {
                TextBox[] boxes = MainWindow.Controls(login).OfType<TextBox>().ToArray();
                boxes[0].Text = user;
                boxes[1].Text = password;
                return 0;
            });
            w.Answer(login, "OK");
        }

        [Fact]
        public void LoginListsGetsAndInstallsPrivateBetas()
        {
            Harness.Reset();
            Harness.Brain(Harness.V1Brain);
            using (Cdn cdn = new Cdn().UseAsProxy())
            using (MainWindow w = new MainWindow())
            {
                w.WaitState("V1UpToDate");
                w.SwitchView();
                w.WaitState("V1AdvUpToDate");

                w.BrainMenu(R.strPrivateBeta);
                Login(w, "tester", "wrong");
                Form failed = w.Dialog("MessageBoxForm");
                Assert.Equal(R.strLoginFailed, w.MessageText(failed));
                w.Answer(failed, "OK");
                Assert.Equal("V1AdvUpToDate", w.State);

                // After the unlock link reopens the login and it is cancelled, the stored password
                // still decrypts with token 1 to the failed one.
                w.Call("lblUnlock_LinkClicked", w.Form, null);
                w.Answer(w.Dialog("frmLogin"), R.strCancel);
                Assert.Equal("wrong", Encryption.Decrypt(Properties.Settings.Default.webPassword, VEXIQCDCLibWrapper.GetToken(1)));

                w.BrainMenu(R.strPrivateBeta);
                Login(w, "tester", "secret");
                w.WaitState("V1AdvShowBetaReleases");
                Assert.Equal("tester", Properties.Settings.Default.webUserName);
                // The name is stored as typed, the password only in encrypted form.
                Assert.NotEqual("secret", Properties.Settings.Default.webPassword);
                Assert.True(w.Visible("pnPrivateBetas"));
                Assert.False(w.Visible("lblUnlock"));
                var row = w.BetaRow("tblPrivateBetas");
                Assert.Equal("2.2.0.b5", row.Item1);
                w.ClickLink(row.Item2);
                Assert.StartsWith("Release notes for IQ_2_2_0_5", w.InfoText());

                LinkLabel get = row.Item3;
                w.ClickLink(get);
                // Once the download ends the Get link's text turns into Install, and the package
                // lies in the Private folder.
                w.WaitFor(() => w.OnUI(() => get.Text) == R.strInstall, "Install link");
                Assert.True(File.Exists(Path.Combine(Harness.DataFolder, "Private", "IQ", "IQ_2_2_0_5.rentero")));
                w.ClickLink(get);
                // Installing writes the beta's version to the brain file.
                w.WaitFor(() => Harness.BrainValue("version") == "2.2.0.5", "private beta installed");
            }
        }
    }
}
