/*
 * Dialog that adds or edits one tag label and turns it into a checksummed hex packet. saveInfo
 * checks that the tag id is present and unique in the list it was given. It then builds a header
 * that differs for new and edited tags, a 24-character tag-id field and a 40-character hex-encoded
 * info field. It frames that data with Crc16Msg and passes the hex text to the sendMessage
 * delegate. The owner must assign sendMessage before any save, and it calls ClearValue to reset
 * the form when "Save and Next" set isNext.
 */
using SELDELIA.models;

using SELDELIA.Util;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static SELDELIA.UDPUtil;
namespace SELDELIA.Views
{
    /// <summary>
    /// AntInfo.xaml 的交互逻辑
    /// </summary>
    public partial class AntInfo : Arthas.Controls.MetroWindow
    {
        private bool isNew = true;
        /// <summary>
        /// 用于返回是否点击了保存跳转到下一个
        /// </summary>
        public bool isNext = false;
        /// <summary>
        /// DataGrid中的Label列表
        /// </summary>
        private ObservableCollection<AntLabel> AntennaList = new ObservableCollection<AntLabel>();

        /// <summary>
        /// isAdd selects the mode: a new tag shows the "Save and Next" button, while an edited tag
        /// locks its tag id. antList is the caller's collection, used only for the duplicate check.
        /// </summary>
        public AntInfo(bool contentLoaded, bool isAdd,string tagId,string tagInfo, string id, string tagTime ,ObservableCollection<AntLabel> antList)
        {
            this.InitializeComponent();
            this._contentLoaded = contentLoaded;
            this.AntennaList = antList;
            this.isNew = isAdd;
            this.tagId.Text = tagId;
            this.tagInfo.Text = tagInfo;
            this.Id.Text = id;
            this.tagTime.Text = tagTime;
            if (isNew)
            {
                saveAndNext.Visibility = Visibility.Visible;
            }
            else
            {
                this.tagId.IsEnabled = false;
            }

        }
        public delegate void SendMessage(String value);                           //定义发送信息委托

        //工艺流程卡保存到UDP端口

        public SendMessage sendMessage;

        public void ClearValue()
        {
            isNext = false;
            tagId.Text = "";
            tagInfo.Text = "";
            // Moves to the next row id, so Id must hold an integer, or int.Parse throws
            // FormatException.
            Id.Text =(int.Parse(Id.Text)+1).ToString();
            loadingPane.Visibility = Visibility.Hidden;
        }

        private void saveAndNextInfo(object sender, RoutedEventArgs e)
        {
            isNext = true;
            saveInfo(sender, e);
        }

        private void saveInfo(object sender, RoutedEventArgs e)
        {
            if (tagId.Text == "")
            {
                MessageBox.Show(UDPUtil.Key("tagempty"));
                return;
            }
            // A tag id may match only its own row, so re-saving an edited tag with an unchanged id
            // passes the check.
            foreach (AntLabel antLabel in AntennaList)
            {
                if (antLabel.TagNum.Equals(tagId.Text) && antLabel.TagId != Id.Text)
                {
                    MessageBox.Show("Tag Id cannot be duplicate");
                    return;
                }
            }

            if (tagInfo.Text == "")
            {
                tagInfo.Text = "ANT";
            }
            // The loading pane stays visible until ClearValue or closing the window hides it;
            // saving itself never hides it.
            loadingPane.Visibility = Visibility.Visible;
            //组合发送信息
            string headHex = "FFFFFFFF040005FF2000";
            if (isNew)
            {
                headHex = "FFFFFFFF040002FF2000";
            }
            // The tag id is inserted as text rather than hex-encoded, left-padded with zeros to 24
            // characters: "1234" becomes 20 zeros followed by "1234". getHexBytes later parses
            // these characters as hex digits.
            string tagIdText = tagId.Text;
            int padLen = 24 - tagIdText.Length;
            string tagIdPad = "";
            for (int i = 0; i < padLen; i++)
            {
                tagIdPad = tagIdPad + "0";
            }

            string data = tagIdPad + tagIdText;

            string infoPad = "";
            // The info text is hex-encoded and padded to 40 characters. With the 20-character
            // header this gives 84 hex characters, which is 42 bytes and a 46-byte frame.
            string chIdentify = str2HexStr(tagInfo.Text);
            for (int i = 0; i < 40 - chIdentify.Length; i++)
            {
                infoPad = infoPad + "0";
            }
            chIdentify = infoPad + chIdentify;
            string contentHex = headHex + data + chIdentify;
            byte[] send_hex = Crc16Msg(getHexBytes(contentHex));
            String send_hex_str = getBufHexStr(send_hex);
            // sendMessage is invoked directly, so it must be assigned before the dialog's save
            // buttons are used.
            sendMessage(send_hex_str);
        }

        private void closeWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
