using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
    public class RegisterController : MonoBehaviour
    {
        public ServerInteraction Server;

        public InputField Username;
        public InputField Password;
        public InputField PasswordRepeat;

        [Header("Waring")]
        public bool Showing;
        public Text WarningText;
        public GameObject WarningPanel;
        public Image WarningImage;
        public float WarningSpeed = 3f;
        public float WarningTime = 3f;
        public List<string> Errors = new List<string>();

        //Instantly go back home
        public void Back()
        {
            UIController.instance.SetPanel(Panels.Login);
        }

        //The sign up function
        public void SignUp()
        {
            // On a mismatch both fields are cleared, but the user name is kept.
            if (this.Password.text != this.PasswordRepeat.text) // Check if the inputted password and the becond inputted password are the same
            {
                this.AddError("The provided passwords aren't the same");

                this.Password.text = string.Empty;
                this.PasswordRepeat.text = string.Empty;
                return;
            }

            // Checks run in order and only the first failure is reported.
            if (this.Password.text.Length < 3)
            {
                this.AddError("The chosen password was not long enough");
                return;
            }

            if (this.Username.text.Length < 3)
            {
                this.AddError("The chosen username was not long enough");
                return;
            }

            if (string.IsNullOrEmpty(this.Password.text))
            {
                this.AddError("The provided passwords was empty");
                return;
            }

            if (string.IsNullOrEmpty(this.Username.text))
            {
                this.AddError("The provided username was empty");
                return;
            }

            this.Server.Register(this.Username.text, this.Password.text);
        }

        public void RegisterComplete()
        {
            UIController.instance.SetPanel(Panels.Thanks);

            //Save the password and username information, so this doesnt need to be prefilled in on the login page
            UIController.instance.SetUsernamePassword(this.Username.text, this.Password.text);

            //Reset the fields
            this.Username.text = string.Empty;
            this.Password.text = string.Empty;
            this.PasswordRepeat.text = string.Empty;
        }

        public void RegisterFailed(string Header, string Content, string ErrorCode)
        {
            this.AddError(Content);
        }

        /// <summary>
        /// Fade in the text, hold for WarningTime, then fade in the banner; ShowErrorDone runs only
        /// once the banner fade has finished.
        /// </summary>
        void ShowError(string error)
        {
            this.Showing = true;

            //Instantly make the banner, background and the text alpha 0 so that when we enable it
            //It will be invisible
            this.WarningImage.color = Common.Invisible;
            this.WarningText.color = Common.Invisible;
            this.WarningPanel.SetActive(true);

            //Set the error
            this.WarningText.text = error;

            //Add the text alpha change
            //NOTE: We wont wait until this is complete so that the warningImage can change too
            EnumeratorManager.instance.AddColorText(this.WarningText, null, Common.Visible, this.WarningSpeed, false, false, true, null);

            //Add a wait time for how long we want the error to be on the screen
            EnumeratorManager.instance.AddWaitAfterExecute(this.WarningTime);

            //Then add the banner to slide in the banner in with the waitTime
            EnumeratorManager.instance.AddColorImage(this.WarningImage, null, Common.Visible, this.WarningSpeed, false, false, true, ShowErrorDone);
        }

        /// <summary>
        /// Only one banner is shown at a time; errors that arrive while one is showing wait in
        /// Errors in arrival order.
        /// </summary>
        public void AddError(string error)
        {
            //This function will create the error screen or add it to the error list if an error is already shown in its current state
            //We do this, so we don't get two banners getting on top of each other which looks messy

            if (!this.Showing)
            {
                this.ShowError(error);
            }
            else
            {
                this.Errors.Add(error);
            }
        }

        void ShowErrorDone(object obj)
        {
            EnumeratorManager.instance.AddColorText(this.WarningText, null, Common.Invisible, this.WarningSpeed, false, false, true, null);
            EnumeratorManager.instance.AddColorImage(this.WarningImage, null, Common.Invisible, this.WarningSpeed, false, false, true, NextError);
        }

        /// <summary>
        /// Showing is cleared before ShowError sets it again, so the next queued error is shown
        /// straight away and only one banner is ever active.
        /// </summary>
        void NextError(object obj)
        {
            this.Showing = false;

            //When the current error completes to go away, we need to show the next error
            if (this.Errors.Count > 0)
            {
                ShowError(this.Errors[0]);
                this.Errors.RemoveAt(0);
            }
        }
    }
}
