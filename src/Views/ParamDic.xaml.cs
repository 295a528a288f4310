/*
 * Dialog that creates or edits one parameter definition. saveInfo checks the required fields, with
 * the OID checks depending on the read/write type, then writes the definition through
 * DBService.saveParamDic and closes. The id and time fields are display-only, and the time is not
 * saved.
 */
using SELDELIA.models;

using SELDELIA.Util;

using System.Windows;
using System.Windows.Controls;
using static SELDELIA.UDPUtil;

namespace SELDELIA.Views
{
    /// <summary>
    /// ParamDic.xaml 的交互逻辑
    /// </summary>
    public partial class ParamDic : Arthas.Controls.MetroWindow
    {
        private bool isNew = true;
 

        /// <summary>
        /// isAdd tells saveParamDic whether to insert a new definition or update the one identified
        /// by paramId.
        /// </summary>
        public ParamDic(bool contentLoaded, bool isAdd, string paramId, string paramName, string rwType, string getOID, string setOID, string paramType, string getRule, string setRule, string cTime)
        {
            this.InitializeComponent();
            this._contentLoaded = contentLoaded;
            this.isNew = isAdd;
            this.paramId.Text = paramId;
            this.paramName.Text = paramName;
            this.rwType.Text = rwType;
            this.getOID.Text = getOID;
            this.setOID.Text = setOID;
            this.paramType.Text = paramType;
            this.getRule.Text = getRule;
            this.setRule.Text = setRule;
            this.cTime.Text = cTime;
        }

        private void saveInfo(object sender, RoutedEventArgs e)
        {
            if (paramName.Text == "")
            {
                MessageBox.Show("请输入参数名");
                return;
            }
            if (rwType.Text == "")
            {
                MessageBox.Show("请输入读写类型");
                return;
            }
            // A read OID is required for ReadOnly and ReadAndWrite, and a write OID for WriteOnly
            // and ReadAndWrite, so ReadAndWrite needs both. The get and set rules may be left
            // empty.
            if (rwType.Text == "ReadOnly" || rwType.Text == "ReadAndWrite")
            {
                if (getOID.Text == "")
                {
                    MessageBox.Show("请输入读OID");
                    return;
                }
            }
            if (rwType.Text == "WriteOnly" || rwType.Text == "ReadAndWrite")
            {
                if (setOID.Text == "")
                {
                    MessageBox.Show("请输入写OID");
                    return;
                }
            }
            if (paramType.Text == "")
            {
                MessageBox.Show("请输入参数值类型");
                return;
            }

            loadingPane.Visibility = Visibility.Visible;

            // The window closes right after the save call, so the loading pane is shown only for
            // the duration of that call.
            DBService.saveParamDic(isNew,paramId.Text, paramName.Text,rwType.Text,getOID.Text,setOID.Text,paramType.Text,getRule.Text,setRule.Text);

            Close();
        }

        private void closeWindow(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
