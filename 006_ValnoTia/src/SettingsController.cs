/*
 * Binds the settings panel to LocalCache.Settings: a check mark and a size slider for
 * autodownload, plus a reserved-space label. Each change goes to LocalCache first, and the view is
 * then redrawn from the stored settings.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValnoTia
{
    public class SettingsController : MonoBehaviour
    {
        public UIController UI;
        public LocalCache LocalCache;

        public GameObject Checked;
        public Slider AutodownloadSize;
        public Text AutodownloadSizeTitle;

        void Awake()
        {
            this.CheckPage();

            // Loads the stored percentage into the slider at start.
            this.AutodownloadSize.value = this.LocalCache.Settings.SizePercentage;
            this.AutodownloadSizeTitle.text = "Reserved Space: " + Common.MegaBytesToString(this.LocalCache.Settings.ReserveSpaceMB);
        }

        public void Back()
        {
            this.UI.SetPanel(Panels.Main);
        }

        public void ChangeAutoDownload()
        {
            this.LocalCache.Autodownload();
            this.CheckPage();
        }

        public void AutodownloadSizeChange()
        {
            this.LocalCache.SetAutodownloadSize(this.AutodownloadSize.value);
            // The label reads ReserveSpaceMB back from LocalCache rather than from the slider
            // value.
            this.AutodownloadSizeTitle.text = "Reserved Space: " + Common.MegaBytesToString(this.LocalCache.Settings.ReserveSpaceMB);
        }

        void CheckPage()
        {
            // The size slider is only shown while autodownload is on.
            this.Checked.SetActive(this.LocalCache.Settings.Autodownload);

            if(this.LocalCache.Settings.Autodownload)
            {
                this.AutodownloadSize.gameObject.SetActive(true);
            }
            else
            {
                this.AutodownloadSize.gameObject.SetActive(false);
            }
        }
    }
}
