using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
    /// <summary>
    /// The login panel. It connects the lobby (serverconfig, then the game list) and logs in with a user
    /// name and password or as Freeplay; ServerInteraction reports each step back here.
    /// </summary>
    public class LoginController : MonoBehaviour
    {
        public ServerInteraction Server;
        public LocalCache LocalCache;

        public InputField Username;
        public InputField Password;
        public Text StatusText;

        // What to do once the game list has arrived: 0 nothing, 1 log in, 2 Freeplay
        int pending;

        void Start()
        {
            // Fill in the last login that was kept
            this.Username.text = this.LocalCache.Settings.Username;
            this.Password.text = this.LocalCache.Settings.Password;
            this.Connect();
        }

        /// <summary>
        /// Asks for the server configuration, then the game list; both are asked again after a failure.
        /// </summary>
        void Connect()
        {
            this.StatusText.text = "Connecting...";
            if (!this.Server.EndpointSet)
            {
                this.Server.SetCasinoId(this.Server.CasinoId);
            }
            else if (!this.Server.GotGames)
            {
                this.Server.GetServerGames();
            }
        }

        public void Login()
        {
            this.pending = 1;
            if (this.Server.GotGames)
            {
                this.Continue();
            }
            else
            {
                this.Connect();
            }
        }

        public void Freeplay()
        {
            this.pending = 2;
            if (this.Server.GotGames)
            {
                this.Continue();
            }
            else
            {
                this.Connect();
            }
        }

        public void Register()
        {
            UIController.instance.SetPanel(Panels.Register);
        }

        void Continue()
        {
            int action = this.pending;
            this.pending = 0;
            if (action == 1)
            {
                this.StatusText.text = "Logging in...";
                UIController.instance.SetUsernamePassword(this.Username.text, this.Password.text);
                this.Server.Login(this.Username.text, this.Password.text, false);
            }
            else if (action == 2)
            {
                this.Server.LoggedIn = false;
                this.Server.LoggedInFreeplay = true;
                UIController.instance.SetUsernamePassword("Guest", string.Empty);
                UIController.instance.LoginDone();
            }
            else
            {
                this.StatusText.text = string.Empty;
            }
        }

        public void EndpointSet()
        {
            this.Server.GetServerGames();
        }

        public void EndpointFailed(string Header, string Content, string ErrorCode)
        {
            this.pending = 0;
            this.StatusText.text = Content;
        }

        public void GamesDownloaded()
        {
            this.Continue();
        }

        public void GamesDownloadFailed(string Header, string Content, string ErrorCode)
        {
            this.pending = 0;
            this.StatusText.text = Content;
        }

        public void LoginComplete()
        {
            this.LocalCache.KeepLoggedIn(this.Username.text, this.Password.text);
            UIController.instance.LoginDone();
        }

        public void LoginFailed(string Header, string Content, string ErrorCode)
        {
            this.StatusText.text = Content;
        }

        public void Hide()
        {
            this.StatusText.text = string.Empty;
        }
    }
}
