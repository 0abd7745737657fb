/*
 * Builds a block of "key_win = n" and "key_linux = n" lines for bot hook offsets by downloading
 * three gamedata text files and reading Windows and Linux numbers out of them. Button_Click
 * fetches all files first, then calls convertOffset for each hook, which calls findOffset once per
 * OS, and puts the joined text into txtBox. Any download or parse failure stops the whole run and
 * shows an error box, leaving txtBox as it was.
 */
using System;
using System.Net;
using System.Windows;

namespace RCBot2HookInfoUpdate
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        String GiveNamedItemURL = "https://raw.githubusercontent.com/asherkin/TF2Items/master/tf2.items.txt";
        String BaseURL = "https://raw.githubusercontent.com/alliedmodders/sourcemod/master/gamedata/sdktools.games/game.tf.txt";
        String WearableURL = "https://raw.githubusercontent.com/alliedmodders/sourcemod/master/gamedata/sm-tf2.games.txt";

        private class Offset
        {
            string name;
            int win;
            int linux;
            int mac;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try {
            string SDKcontent;
            string GiveNamedItem;
            string WearableContent;
            // All three downloads finish before any parsing, so one failed fetch means no output
            // at all.
            using (WebClient wc = new WebClient())
            {
                SDKcontent = wc.DownloadString(BaseURL);
                GiveNamedItem = wc.DownloadString(GiveNamedItemURL);
                WearableContent = wc.DownloadString(WearableURL);
            }
            // Each call adds two CRLF-ended lines, the Windows one first, under the given
            // lowercase key.
            string rcbot_key = this.convertOffset(SDKcontent, "weaponequip", "WeaponEquip");
            rcbot_key += this.convertOffset(SDKcontent, "removeplayeritem", "RemovePlayerItem");
            rcbot_key += this.convertOffset(SDKcontent, "getweaponslot", "Weapon_GetSlot");
            rcbot_key += this.convertOffset(SDKcontent, "runplayermove_tf2", "PlayerRunCmd");
            rcbot_key += this.convertOffset(GiveNamedItem, "givenameditem", "GiveNamedItem");
            rcbot_key += this.convertOffset(WearableContent, "removewearable", "RemoveWearable");
            // The equipwearable values are taken as one less than RemoveWearable's, so a Windows
            // offset of 24 gives 23.
            int win = this.findOffset(WearableContent, "RemoveWearable", "windows")-1;
            int linux = this.findOffset(WearableContent, "RemoveWearable", "linux")-1;
            rcbot_key += this.convertFromOffset("equipwearable", win, linux);
            txtBox.Text = rcbot_key;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Oops! " + ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Formats already known numbers the same way as convertOffset, for values computed rather
        /// than read from a file.
        /// </summary>
        private string convertFromOffset(string RCBotkey, int winoffs, int linuxoff)
        {
            return RCBotkey + "_win = " + winoffs + "\r\n" +
                   RCBotkey + "_linux = " + linuxoff + "\r\n";
        }

        private string convertOffset(string BaseContent, string RCBotkey, string ValveKey)
        {
            return RCBotkey + "_win = " + this.findOffset(BaseContent, ValveKey, "windows") + "\r\n" +
                   RCBotkey + "_linux = " + this.findOffset(BaseContent, ValveKey, "linux") + "\r\n";
        }

        // niave parsing of the game.*.txt files for relavant offsets
        private int findOffset(string BaseContent, string key, string OS)
        {
            // For "RemoveWearable" { "windows" "24" } this finds the quoted key, then the next
            // "windows" after it, then the next quoted value, and returns 24. If either label is
            // absent, IndexOf gives -1 and Substring throws, which Button_Click reports.
            int LabelPos = BaseContent.IndexOf("\"" + key + "\"");
            string findIn = BaseContent.Substring(LabelPos);
            string keyOS = "\"" + OS + "\"";
            int OSPos = findIn.IndexOf(keyOS);
            findIn = findIn.Substring(OSPos);
            findIn = findIn.Substring(keyOS.Length);
            int OpenQuotePos = findIn.IndexOf("\"");
            findIn = findIn.Substring(OpenQuotePos+1);
            int CloseQuotePos = findIn.IndexOf("\"");
            findIn = findIn.Substring(0, CloseQuotePos);
            return Int32.Parse(findIn); // if error, this build cannot cope with the format of the gamedata files
        }
    }
}
