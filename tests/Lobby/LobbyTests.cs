using System.IO;
using System.Linq;
using Xunit;

namespace Casino.Tests
{
    /// <summary>The lobby's jobs, each run from the program's start through the console.</summary>
    public class LobbyTests
    {
        [Fact]
        public void Register_ShowsEachValidationErrorThenThanksLeadsToTheLobby()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.Do("click RegisterBtn");
                string shown = run.Do("type RegisterPanel/Username bob\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abd\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The provided passwords aren't the same\"", shown);
                shown = run.Do("wait 6\ntype RegisterPanel/Password ab\ntype RegisterPanel/PasswordRepeat ab\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The chosen password was not long enough\"", shown);
                shown = run.Do("wait 6\ntype RegisterPanel/Username bo\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abc\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The chosen username was not long enough\"", shown);
                // Empty fields are caught by the length checks first
                shown = run.Do("wait 6\ntype RegisterPanel/Username \"\"\ntype RegisterPanel/Password \"\"\ntype RegisterPanel/PasswordRepeat \"\"\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The chosen password was not long enough\"", shown);

                shown = run.Do("wait 6\ntype RegisterPanel/Username bob\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abc\nclick SignUpBtn\nwait 1");
                Assert.Contains("Thanks for registering!", run.Show("ThanksPanel"));
                Assert.Equal(1000m, run.Server.GetBalance("bob"));

                shown = run.Do("click LobbyBtn\nwait 1");
                Assert.Contains("Welcome = \"Welcome bob\"", shown);
                Assert.Contains("BalanceTxt = \"1000.00\"", shown);
            }
        }

        [Fact]
        public void Register_ShowsTheServersErrorForATakenName()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                string shown = run.Do("click RegisterBtn\ntype RegisterPanel/Username alice\ntype RegisterPanel/Password abc\ntype RegisterPanel/PasswordRepeat abc\nclick SignUpBtn\nwait 1");
                Assert.Contains("WarningText = \"The user name alice is taken\"", shown);
            }
        }

        [Fact]
        public void Login_WrongPasswordShowsTheServersError_ThenLoginFreeplayAndLogout()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                string shown = run.Login("alice", "nope");
                Assert.Contains("LoginPanel/Status = \"Wrong password\"", shown);

                shown = run.Login("alice", "secret");
                Assert.Contains("Welcome = \"Welcome alice\"", shown);
                Assert.Contains("LoginLogout/Label = \"Logout\"", shown);

                shown = run.Do("click LoginLogout\nwait 1");
                Assert.Contains("LoginPanel/LoginBtn", run.Show("LoginPanel"));

                shown = run.Do("click FreeplayBtn\nwait 1");
                Assert.Contains("Welcome = \"Welcome Guest\"", shown);
                Assert.DoesNotContain("BalanceTxt", run.Show("Balance"));
            }
        }

        [Fact]
        public void Balance_IsShownAfterLoginAndFollowsTheServer()
        {
            using (ProgramRun run = new ProgramRun())
            {
                run.RegisterAccount("alice", "secret");
                run.Server.SetBalance("alice", 1234.5m);
                string shown = run.Login("alice", "secret");
                Assert.Contains("BalanceTxt = \"1234.50\"", shown);
            }
        }
    }
}
