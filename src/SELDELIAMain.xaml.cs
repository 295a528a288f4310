using Arthas.Controls;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using SELDELIA.Util;
using SELDELIA.Views;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.ComponentModel;

namespace SELDELIA
{
    /// <summary>
    /// SELDELIAMain.xaml 的交互逻辑
    /// </summary>
    public partial class SELDELIAMain : MetroWindow
    {
        public UdpClient udpClient = null;
        public int msgId = 0;

        private bool isConnect = true;
        private bool isConnectChecking = false;//为true时正在检测，为false时可以点击检测

        public bool isSending = false;//编码93が再来了，待发送的消息队列里面，有相同消息，导致004的01指令收到多次
        public bool isCustomSend = false;
        public bool isReInit = false;
        public bool isCycleTask = false;

        public string curIpAddress = "192.168.1.101";
        public int curIpPort = 8050;
        public string curAntId="";

        public Queue<String> sendQueue = new Queue<string>();
        AntInfo antWindow;
        private MetroTextBox customTextBox;
        private models.AntParam customAntparam;

        private ObservableCollection<models.DataSourceModel> UDPMsgList = new ObservableCollection<models.DataSourceModel>();
        private ObservableCollection<models.AntLabel> AntennaList = new ObservableCollection<models.AntLabel> { };//当前标签信息
        private ObservableCollection<models.AntLabel> AntennasList = new ObservableCollection<models.AntLabel> { };//所有天线信息
        private ObservableCollection<models.Alarm> AlarmStatusList = new ObservableCollection<models.Alarm> { };//报警状态
        private ObservableCollection<models.AlarmHistory> AlarmHistoryList = new ObservableCollection<models.AlarmHistory> { };//报警历史记录
        private ObservableCollection<models.AntParam> AntParamList = new ObservableCollection<models.AntParam> { };//参数字典
        private ObservableCollection<models.OperaLog> OperaLogList = new ObservableCollection<models.OperaLog> { };//操作日志
        private ObservableCollection<models.OperaLog> OperaLogList1 = new ObservableCollection<models.OperaLog> { };//操作日志

        private ObservableCollection<models.AlarmHistory> _AlarmHistoryTemp = new ObservableCollection<models.AlarmHistory> { };

        public SELDELIAMain()
        {
            try
            {
                InitializeComponent();
                if (DBService.getLanguage()=="CN")
                {
                    changeLanguage_CN(null,null);
                }

                UDPMsgList.Clear();
                AntennaList.Clear();
                AlarmStatusList.Clear();
                AlarmHistoryList.Clear();
                AntennasList.Clear();

                consoleGrid.ItemsSource = UDPMsgList;
                AntennaGrid.ItemsSource = AntennaList;
                AntennasGrid.ItemsSource = AntennasList;
                AntennaStatusGrid.ItemsSource = AntennaList;
                AlarmStatusGrid.ItemsSource = AlarmStatusList;
                AlarmHistoryGrid.ItemsSource = AlarmHistoryList;

                ParamListGrid.ItemsSource = AntParamList;
                OperaLogListGrid.ItemsSource = OperaLogList;

                DBService.initTables(false);
                new Thread(checkUpdate) { IsBackground = true }.Start();
            }
            catch (Exception e)
            {
                Loger.Print("SELDELIAMain init error," + e.Message+ ": " + e.StackTrace);
            }
        }

        /// <summary>
        /// 创建UDPclient
        /// </summary>
        public void StartUDP()
        {
            while (isConnect)
            {
                try
                {
                    //创建本机的监听端口
                    udpClient = new UdpClient(new IPEndPoint(IPAddress.Parse("192.168.1.100"), 8010));
                    new Thread(SendMessage) { IsBackground = true }.Start();
                    new Thread(connectCheck) { IsBackground = true }.Start();
                    // 启动线程
                    ReceiveMessage();
                    UDPUtil.sendHostInfo(udpClient);
                }
                catch (Exception e)
                {

                    Loger.Print("StartUDP error," + e.Message + ": " + e.StackTrace);
                    Thread.Sleep(100);
                    continue;
                }
                break;
            }

        }

        public void CloseUdpClient()
        {
            if (udpClient == null) return;
            try
            {
                udpClient.Client.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {

            }
            udpClient.Close();
            udpClient = null;
        }



        /// <summary>
        /// 接收消息
        /// </summary>
        private async void ReceiveMessage()
        {
            while (true)
            {
                if (udpClient == null) return;
                try
                {
                    //接收数据报
                    UdpReceiveResult udpReceiveResult = await udpClient.ReceiveAsync();

                    //收到的数据包转为16进制指令
                    string message = UDPUtil.getBufHexStr(udpReceiveResult.Buffer);

                    //日志消息收集
                    isSending = false;
                    consoleGrid.Dispatcher.Invoke(new Action(() =>
                    {
                        UDPMsgList.Add(new models.DataSourceModel()
                        {
                            Name = DateTime.Now.ToString(),
                            Type = "Receive",
                            Description = message,
                            DefaultValue = (++msgId).ToString(),
                        });
                        SELDELIA.Util.DBService.saveConsoleLog(msgId.ToString(), this.Name, "Receive", message);
                        //消息位置定位到当前消息
                        consoleGrid.ScrollIntoView(consoleGrid.Items[UDPMsgList.Count - 1]);
                        if (isCustomSend)
                        {
                            decoderCustomMsg(message);
                        }
                        else
                        {
                            //消息解析
                            decoderMsg(message);
                        }

                    }));
                }
                catch (Exception ex)
                {

                    Console.Write("error:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        private void SendMessage()
        {
            int i = 0;
            while (true)
            {
                if (udpClient == null) return;
                try
                {
                    if (sendQueue.Count == 0)
                    {
                        Thread.Sleep(100);
                    }
                    else
                    {
                        if (isSending && i < 6)
                        {
                            Thread.Sleep(100);
                            i++;
                            continue;
                        }
                        isSending = true;
                        i = 0;
                        string message;
                        lock (sendQueue) message = sendQueue.Count > 0 ? sendQueue.Dequeue() : null;
                        if (message != null) _ = this.SendMessageByUnicast(message, curIpAddress,curIpPort);
                    }

                }
                catch (Exception e)
                {
                    Console.Write("error:" + e.Message);
                }
            }
        }

        /// <summary>
        /// 单播
        /// </summary>
        /// <param name="message"></param>
        /// <param name="destHost"></param>
        public async Task SendMessageByUnicast(string message, string destHost, int destPort)
        {

            if (string.IsNullOrEmpty(message))
                throw new ArgumentNullException("message cant not null");
            if (udpClient == null)
                throw new ArgumentNullException("udpClient cant not null");
            if (string.IsNullOrEmpty(destHost))
                throw new ArgumentNullException("destHost cant not null");
            if (destPort < 0 || destPort > 65535)
                throw new ArgumentOutOfRangeException("destPort is out of range");

            consoleGrid.Dispatcher.Invoke(new Action(() =>
            {

                UDPMsgList.Add(new models.DataSourceModel()
                {
                    Name = DateTime.Now.ToString(),
                    Type = "Send",
                    Description = message,
                    DefaultValue = (++msgId).ToString(),
                });
                SELDELIA.Util.DBService.saveConsoleLog(msgId.ToString(), this.Name, "Send", message);
                //消息位置定位到当前消息
                consoleGrid.ScrollIntoView(consoleGrid.Items[UDPMsgList.Count - 1]);
            }));
            //字符串消息转字节消息
            byte[] buffer = UDPUtil.getHexBytes(message);
            int len = 0;
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    len = await udpClient.SendAsync(buffer, buffer.Length, new IPEndPoint(IPAddress.Parse(destHost), destPort));
                }
                catch (Exception)
                {
                    len = 0;
                }
                if (len > 0)
                {
                    break;
                }
                Thread.Sleep(100);
            };
        }

        public void SendMsg(object obj)
        {
            string message = (string)obj;
            lock (sendQueue) sendQueue.Enqueue(message);
        }





        #region 消息响应

        private void decoderMsg(string message)
        {
            string controlLength = message.Substring(10, 2);//主机指令长度
            string control = message.Substring(12, 2);//主机指令
            string instruct = message.Substring(14, 2);//信令
            string controlCode = message.Substring(16, 2);//动作码
            if (controlCode == "01")
            {
                if (controlLength.Equals("04"))//主机指令
                {
                    if (instruct.Equals("01") && message.Length > 96)//信令，标签信息
                    {
                        string probenNum = message.Substring(22, 2);
                        string tagNum = message.Substring(48, 8);
                        string tagId = message.Substring(32, 24);
                        string strtaginfo = message.Substring(58, 38);
                        string taginfo = UDPUtil.del0(strtaginfo);
                        string tagtime = message.Substring(24, 8);

                        AntennaList.Add(new models.AntLabel()
                        {
                            TagId = int.Parse(probenNum, System.Globalization.NumberStyles.HexNumber) + "",
                            ProbenNum = tagId,
                            TagNum = tagNum,
                            TagInfo = taginfo,
                            TagTime = tagtime,
                            TagStatus = "-",
                        });
                    }
                    else if (message.Equals("7EFFFFFFFF040102010100001C4D7E") || message.Equals("7EFFFFFFFF04010501010000C82A7E"))//标签保存成功、单个标签发送成功
                    {
                        if (antWindow != null)
                        {
                            if (antWindow.isNext == true)
                            {
                                antWindow.ClearValue();
                            }
                            else
                            {
                                antWindow.Close();
                            }
                        }
                    }
                    else if (message.Equals("7EFFFFFFFF040106010100001AC47E"))//标签删除成功
                    {
                        CloseAwait();
                    }
                    else if (message.Equals("7EFFFFFFFF040101010000733D7E"))//全部标签上传结束
                    {
                        SELDELIA.Util.DBService.saveTags(curAntId, AntennaList);
                        CloseAwait();
                    }
                    else if (message.Equals("7EFFFFFFFF04010A01010000314F7E") || message.Equals("7EFFFFFFFF04010A01040004B40100C69F7E") || message.Equals("7EFFFFFFFF04010A01040004B40101E78F7E") || message.StartsWith("FFFFFFFF04000AFF170017A200") || message.StartsWith("FFFFFFFF04000AFF170017A100"))//重置成功
                    {
                        if (isReInit)
                        {
                            isReInit = false;
                            SELDELIA.Util.DBService.updateAntInfo(curAntId, "SERIANUM", serialNum.Text);
                            setAllBtnEnabled(false);

                            new Thread(connectCheck) { IsBackground = true }.Start();
                        }
                        else
                        {
                            CloseAwait();
                        }
                    }
                    else if (instruct.Equals("08"))//信令，报警信息
                    {
                        string alarmcode = message.Substring(22, 4);
                        if ("0000".Equals(alarmcode))
                        {
                            AlarmStatusList[0].AlarmStatus = "Normal";
                            AlarmStatusList[1].AlarmStatus = "Normal";
                            AlarmStatusList[2].AlarmStatus = "Normal";
                            EquipmentAlarmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                            TagFailAlarmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                            DrycontactAlmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                        }
                        else if ("1000".Equals(alarmcode))
                        {
                            AlarmStatusList[0].AlarmStatus = "Normal";
                            AlarmStatusList[1].AlarmStatus = "Alarm";
                            AlarmStatusList[2].AlarmStatus = "Alarm";
                            EquipmentAlarmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                            TagFailAlarmIcon.Background = new Arthas.Utility.Media.RgbaColor(255, 0, 0, 255).OpaqueSolidColorBrush;
                            DrycontactAlmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                        }
                        else if ("3000".Equals(alarmcode))
                        {
                            AlarmStatusList[0].AlarmStatus = "Normal";
                            AlarmStatusList[1].AlarmStatus = "Alarm";
                            AlarmStatusList[2].AlarmStatus = "Alarm";
                            EquipmentAlarmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                            TagFailAlarmIcon.Background = new Arthas.Utility.Media.RgbaColor(255, 0, 0, 255).OpaqueSolidColorBrush;
                            DrycontactAlmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                        }
                        else
                        {
                            AlarmStatusList[0].AlarmStatus = "Alarm";
                            AlarmStatusList[1].AlarmStatus = "Normal";
                            AlarmStatusList[2].AlarmStatus = "Normal";
                            EquipmentAlarmIcon.Background = new Arthas.Utility.Media.RgbaColor(255, 0, 0, 255).OpaqueSolidColorBrush;
                            TagFailAlarmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                            DrycontactAlmIcon.Background = new Arthas.Utility.Media.RgbaColor(0, 255, 0, 255).OpaqueSolidColorBrush;
                        }
                        SELDELIA.Util.DBService.saveAlarm(curAntId, AlarmStatusList);

                        CloseAwait();
                    }
                    else if (message.Substring(10, 6).Equals("04010B"))//信令，删除历史报警记录
                    {
                        AlarmHistoryList.Clear();
                        CloseAwait();
                    }
                    else if (message.Equals("7EFFFFFFFF040107010000EA1A7E") || message.Equals("7EFFFFFFFF040107020000BA437E"))//读取报警记录结束
                    {
                        SELDELIA.Util.DBService.saveHistory(curAntId, AlarmHistoryList);
                        CloseAwait();
                    }
                    else if (message.Substring(10, 8).Equals("04010701"))//信令，单条历史报警记录
                    {
                        string tagnum, alarmstatus, alarmtime, status;
                        if (message.Length < 50)
                        {
                            tagnum = "Tag malfunction alarm";
                            alarmstatus = message.Substring(38, 2).Equals("00") ? "Alarm -> Normal" : "Normal -> Alarm";
                            alarmtime = "20" + message.Substring(26, 2) + "-" + message.Substring(28, 2) + "-" + message.Substring(30, 2) + " " + message.Substring(32, 2) + ":" + message.Substring(34, 2) + ":" + message.Substring(36, 2);
                            status = message.Substring(38, 2);
                        }
                        else
                        {
                            tagnum = message.Substring(54, 8);
                            alarmstatus = message.Substring(62, 2).Equals("00") ? "Alarm -> Normal" : "Normal -> Alarm";
                            alarmtime = "20" + message.Substring(26, 2) + "-" + message.Substring(28, 2) + "-" + message.Substring(30, 2) + " " + message.Substring(32, 2) + ":" + message.Substring(34, 2) + ":" + message.Substring(36, 2);
                            status = message.Substring(62, 2);
                        }

                        AlarmHistoryList.Add(new models.AlarmHistory()
                        {
                            AlarmId = AlarmHistoryList.Count + 1 + "",
                            TagNum = tagnum,
                            AlarmMib = alarmstatus,
                            AlarmTime = alarmtime,
                            AlarmStatus = status
                        });
                    }
                    else if (instruct.Equals("09"))//信令，寄存器
                    {
                        string type = message.Substring(24, 4);
                        if (type.Equals("A200"))
                        {
                            if ("FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF".Equals(message.Substring(28, 40)))
                            {
                                serialNum.Text = "";
                            }
                            else
                            {
                                serialNum.Text = UDPUtil.del0(message.Substring(28, 40));
                                if (serialNum.Text == "")
                                {
                                    serialNum.Text = "00000000";
                                }
                            }

                        }
                        else if (type.Equals("A100"))
                        {
                            if ("FFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF".Equals(message.Substring(30, 38)))
                            {
                                modelName.Text = "";
                            }
                            else
                            {
                                modelName.Text = UDPUtil.del0(message.Substring(30, 38));
                                SELDELIA.Util.DBService.updateAntInfo(curAntId, "MODELNAME", modelName.Text);

                            }
                        }
                        else if (type.Equals("A000"))
                        {
                            version.Text = UDPUtil.hexStr2Str(message.Substring(28, 36));
                            SELDELIA.Util.DBService.updateAntInfo(curAntId, "VERSION", version.Text);

                        }
                        else if (type.Equals("A300"))
                        {

                            dateTime.Text = UDPUtil.stringtodate(message.Substring(28, 14));
                            SELDELIA.Util.DBService.updateAntInfo(curAntId, "TIME_DIFF", dateTime.Text);
                        }
                        else if (type.Equals("B501"))
                        {
                            string x = message.Substring(28, 4);
                            pollCycle.Text = UDPUtil.timestosl(x);
                            SELDELIA.Util.DBService.updateAntInfo(curAntId, "POLLCYCLE", pollCycle.Text);

                        }
                        else if (type.Equals("B701"))
                        {
                            string x = message.Substring(28, 12);
                            systemTime.Text = UDPUtil.systemtime(x);

                        }
                        else if (type.Equals("B801"))
                        {
                            string x = message.Substring(28, 4);
                            alertmnum.Text = UDPUtil.timestosl(x);

                        }
                        else if (type.Equals("BF01"))
                        {
                            string x = message.Substring(28, 2);
                            int num = int.Parse(x, System.Globalization.NumberStyles.HexNumber);
                            alarmCycle.Text = num + "";
                            SELDELIA.Util.DBService.updateAntInfo(curAntId, "ALARMCYCLE", alarmCycle.Text);
                        }
                        else if (type.Equals("B401"))
                        {
                            string x = message.Substring(28, 2);
                            string y = message.Substring(16, 2);
                            pollStatus.IsChecked = !x.Equals("00") || !y.Equals("01");
                            if (isConnectChecking)
                            {
                                pollStatus.IsEnabled = true;
                                isConnectChecking = false;
                                address.IsEnabled = false;
                                port.IsEnabled = false;
                                queryBtn.IsEnabled = true;
                                AlarmIconGrid.Visibility = System.Windows.Visibility.Visible;
                                changeConnectBtn(false);
                                this.curAntId = SELDELIA.Util.DBService.saveAntInfo(curAntId, curIpAddress, curIpPort + "", this.serialNum.Text, pollStatus.IsChecked + "").AntId;
                                SELDELIA.Util.DBService.getAlarms(curAntId, AlarmStatusList);
                                SELDELIA.Util.DBService.getTags(curAntId, AntennaList);
                                getParamList_Click(null, null);
                                getLogList_Click(null, null);
                                SELDELIA.Util.DBService.recordLog(curAntId, Key("connect"), Key("connectsuccess"), Key("success"));
                                if (pollStatus.IsChecked == true)
                                {
                                    setAllBtnEnabled(false);
                                    CloseAwait();
                                    MessageBox.Show(Key("pollrunnotice"));
                                }
                                else
                                {
                                    setAllBtnEnabled(true);
                                    initData();
                                }
                            }

                        }
                        else if (type.Equals("B601"))
                        {
                            string x = message.Substring(28, 2);
                            string y = message.Substring(16, 2);
                            testStatus.IsChecked = !x.Equals("00") || !y.Equals("01");
                            if (isConnectChecking)
                            {
                                testStatus.IsEnabled = true;
                                isConnectChecking = false;
                                address.IsEnabled = false;
                                port.IsEnabled = false;
                                queryBtn.IsEnabled = true;

                                AlarmIconGrid.Visibility = System.Windows.Visibility.Visible;
                                if (testStatus.IsChecked == true)
                                {
                                    setAllBtnEnabled(false);
                                    CloseAwait();
                                }
                                else
                                {
                                    setAllBtnEnabled(true);
                                    initData();
                                }
                            }
                        }

                    }
                    else if (instruct.Equals("0A"))//信令，上报广播指令
                    {
                        //上报广播指令，此时无数据返回
                        CloseAwait();
                    }
                }
                else if (controlLength.Equals("02"))//控机指令
                {
                    if (instruct.Equals("04"))//频率读取
                    {
                        frequency.Text = UDPUtil.freqstosl(message.Substring(22, 8));
                        SELDELIA.Util.DBService.updateAntInfo(curAntId, "FREQUENCY", frequency.Text);

                    }
                    else if (instruct.Equals("05"))//频率设定成功
                    {
                        SELDELIA.Util.DBService.updateAntInfo(curAntId, "FREQUENCY", frequency.Text);
                        MessageBox.Show(Key("success"), Key("notice"));
                        CloseAwait();
                    }
                    else if (instruct.Equals("02"))//功率读取
                    {
                        power.Text = UDPUtil.powerstosl(message.Substring(22, 8));
                        SELDELIA.Util.DBService.updateAntInfo(curAntId, "POWER", power.Text);
                    }
                    else if (instruct.Equals("03"))//功率设定成功
                    {
                        SELDELIA.Util.DBService.updateAntInfo(curAntId, "POWER", power.Text);
                        MessageBox.Show(Key("success"), Key("notice"));
                        CloseAwait();
                    }
                    else if (message.Substring(14, 8).Equals("08011800"))//动态读取标签存在性，单条
                    {
                        string tagnum = message.Substring(58, 8);
                        string probenNum = message.Substring(24, 2);
                        string tagId = message.Substring(26, 12);
                        string taginfo = message.Substring(58, 8);

                        AntennasList.Add(new models.AntLabel()
                        {
                            TagId = int.Parse(probenNum, System.Globalization.NumberStyles.HexNumber) + "",
                            ProbenNum = taginfo,
                            TagNum = tagId,
                            TagInfo = message
                        });
                        if (AntennaList != null)
                        {
                            foreach (var item in AntennaList)
                            {
                                if (item.TagNum.Equals(tagnum))
                                {
                                    item.TagStatus = "Normal";
                                    break;
                                }
                            }
                        }
                    }
                    else if (message.Equals("7EFFFFFFFF02010901040000000000F3FF7E"))
                    {
                        Task.Run(() =>
                        {
                            Thread.Sleep(500);
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                SendMsg("7Effffffff020008ff04000104000067E47E");
                            });
                        });

                    }
                    else if (message.Equals("7EFFFFFFFF0201080104000104000054127E"))
                    {
                        isCycleTask = true;
                        //获取当前时间
                        DateTime dt = DateTime.Now;
                        dt = dt.ToUniversalTime();
                        long ticks = (dt.Ticks - new DateTime(1970, 1, 1).Ticks) / 10000;

                        Task.Run(() =>
                        {
                            Thread.Sleep(3000);
                            while (isCycleTask)
                            {
                                //获取当前时间
                                DateTime now = DateTime.Now;
                                now = now.ToUniversalTime();
                                long nowTicks = (now.Ticks - new DateTime(1970, 1, 1).Ticks) / 10000;

                                long diff = nowTicks - ticks;
                                if (diff > DBService.getCycleNum()* 3000)
                                {
                                    SendMsg("7effffffff02000aff040000000000b5c17e");
                                }
                                Application.Current.Dispatcher.Invoke(() =>
                                   {
                                       UDPMsgList.Add(new models.DataSourceModel()
                                       {
                                           Name = DateTime.Now.ToString(),
                                           Type = "Waiting",
                                           Description = (diff / 1000) + " seconds waiting",
                                           DefaultValue = (++msgId).ToString(),
                                       });
                                       //消息位置定位到当前消息
                                       consoleGrid.ScrollIntoView(consoleGrid.Items[UDPMsgList.Count - 1]);

                                   });
                                Thread.Sleep(3000);
                            }
                        });
                    }
                    else if (message.Equals("7EFFFFFFFF0201080104000000000020B87E"))
                    {
                        SendMsg("7effffffff02000aff040000000000b5c17e");
                    }
                    else if (message.Equals("7EFFFFFFFF02010A0104000000000086377E"))
                    {
                        isCycleTask = false;
                        foreach (var item in AntennaList)
                        {
                            if ("-".Equals(item.TagStatus))
                            {
                                item.TagStatus = "Alarm";
                            }
                        }
                        SELDELIA.Util.DBService.saveTagStatus(curAntId, AntennaList);
                        CloseAwait();
                    }
                }
            }
            else if (controlCode == "02")//报文自动回省
            {
                isCustomSend = false;
                CloseAwait();
                isConnectChecking = false;
                if (msgId % 4 == 0)
                {
                    MessageBoxResult result = MessageBox.Show(Key("connectfail2"), Key("notice"), MessageBoxButton.YesNo);
                    if (result == MessageBoxResult.Yes)
                    {
                        SendMsg("7effffffff02000aff040000000000b5c17e");
                        Task.Run(() =>
                        {
                            Thread.Sleep(2000);
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                MessageBox.Show(Key("trayagain"));
                                CloseUdpClient();
                            });
                        });

                    }
                    else
                    {
                        CloseUdpClient();
                    }
                }
            }
            else if (controlCode == "03")//否定
            {
                isCustomSend = false;
                CloseAwait();
                MessageBox.Show(Key("connectfail3"));
            }

        }
        #endregion

        /// <summary>
        /// 设置参数设置按钮的状态
        /// </summary>
        /// <param name="enabled"></param>
        private void setAllBtnEnabled(bool enabled)
        {
            modelName.IsEnabled = enabled;
            serialNum.IsEnabled = enabled;
            version.IsEnabled = queryBtn.IsEnabled = enabled;
            dateTime.IsEnabled = enabled;
            systemTime.IsEnabled = enabled;
            alertmnum.IsEnabled = enabled;
            frequency.IsEnabled = enabled;
            power.IsEnabled = enabled;
            testStatus.IsEnabled = enabled;
            alarmCycle.IsEnabled = enabled;

            contentTab.IsEnabled = enabled;
            pollCycle.IsEnabled = enabled;
        }

        /// <summary>
        /// 检查设备是否联通
        /// </summary>
        private void connectCheck()
        {
            if (udpClient == null)
            {
                MessageBox.Show(Key("connectfail1"));
            }
            isConnectChecking = true;
            SendMsg("7EFFFFFFFF040009FF170017A200000000000000000000000000000000000000000041957E");
            SendMsg("7EFFFFFFFF040009FF040004B4010080A17E");

            Task.Run(() =>
            {
                Thread.Sleep(2000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (isConnectChecking)
                    {
                        isConnectChecking = false;
                        lock (sendQueue) sendQueue.Clear();
                        CloseUdpClient();
                        msgId = 0;
                        isSending = false;
                        address.IsEnabled = true;
                        port.IsEnabled = true;
                        queryBtn.IsEnabled = false;
                        UDPMsgList.Clear();
                        AlarmIconGrid.Visibility = System.Windows.Visibility.Collapsed;
                        CloseAwait();
                        SELDELIA.Util.DBService.recordLog(curAntId, Key("connect"), Key("connectfail4"), Key("fail"));
                        MessageBox.Show(Key("connectfail4"));
                    }

                });
            });

        }

        /// <summary>
        /// 连接初始数据
        /// </summary>
        private void initData()
        {
            if (udpClient == null)
            {
                MessageBox.Show(Key("connectfirst"), Key("notice"));
                return;
            }
            SendMsg("7EFFFFFFFF040009FF170017A200000000000000000000000000000000000000000041957E");//读取SERIANUM 
            SendMsg("7EFFFFFFFF040009FF170017A100000000000000000000000000000000000000000029237E");//读取MODELNAME
            SendMsg("7EFFFFFFFF040009FF170017A0000000000000000000000000000000000000000000F14E7E");//读取VERSION
            SendMsg("7EFFFFFFFF040009FF0A000AA30000000000000000BC0A7E");//时间读取
            SendMsg("7EFFFFFFFF020004FF040000000000A45F7E");//频率读取
            SendMsg("7EFFFFFFFF020002FF0400000000006FDF7E");//功率读取
            SendMsg("7EFFFFFFFF040009FF050005B50100004F417E");//轮询时间读取
            SendMsg("7EFFFFFFFF040009FF040004BF010071517E");//报警周期读取
            SendMsg("7EFFFFFFFF040009FF040004B60100E0CF7E");//测试模式状态读取
            SendMsg("7EFFFFFFFF040009FF090009B701000000000000CBE07E");//系统时间读取
            SendMsg("7EFFFFFFFF040009FF050005B8010000C9787E");//报警次数读取
            getCurAlarm();
            cycleNum.Text = SELDELIA.Util.DBService.getCycleNum() + "";

        }


        /// <summary>
        /// 获取所有天线
        /// </summary>
        private void getAllAnt()   //线圈 天线
        {
            SendMsg("7EFFFFFFFF040001FF0000716F7E");
        }

        /// <summary>
        /// 获取所有标签状态
        /// </summary>
        private void getAllAntStatus()
        {
            SendMsg("7effffffff020009ff040000000000c0097e");
        }

        /// <summary>
        /// 获取当前报警信息
        /// </summary>
        private void getCurAlarm()
        {
            SendMsg("7EFFFFFFFF040008FF0000069C7E");
        }
        /// <summary>
        /// 读取历史报警信息
        /// </summary>
        private void getAlarmHistory()
        {
            AlarmHistoryList.Clear();
            string s = "ffffffff040007ff0000";
            byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(s));
            string hex = UDPUtil.getBufHexStr(buf);
            SendMsg(hex);
        }

        /// <summary>
        /// 清除历史报警信息
        /// </summary>
        private void clearAlarmHistory()
        {
            string s = "ffffffff04000bff0000";
            byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(s));
            string hex = UDPUtil.getBufHexStr(buf);
            SendMsg(hex);
        }

        private void ShowAwait(String s)
        {
            loadingPane.Visibility = Visibility.Visible;
        }

        private void CloseAwait()
        {
            loadingPane.Visibility = Visibility.Collapsed;
        }

        private void changeConnectBtn(bool show)
        {
            connectBtn.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            connectCloseBtn.Visibility = show ? Visibility.Collapsed : Visibility.Visible;
        }

        #region 点击菜单事件
        private void connectBtn_Click(object sender, RoutedEventArgs e)
        {
            if (address.Text.Length == 0)
            {
                MessageBox.Show(Key("ipempty"), Key("notice"));
                return;
            }
            if (port.Text.Length == 0)
            {
                MessageBox.Show(Key("portempty"), Key("notice"));
                return;
            }
            isConnect = true;
            ShowAwait(Key("message.loading"));
            curIpAddress = address.Text;
            curIpPort = int.Parse(port.Text);
            new Thread(StartUDP) { IsBackground = true }.Start();
            Task.Run(() =>
            {
                Thread.Sleep(2000);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    if (udpClient == null)
                    {
                        CloseAwait();
                        isConnect = false;
                        SELDELIA.Util.DBService.recordLog(curAntId, Key("connect"), Key("connectfail4"), Key("fail"));
                        MessageBox.Show(Key("connectfail4"));
                    }
                });
            });
        }

        private void connectCloseBtn_Click(object sender, RoutedEventArgs e)
        {
            changeConnectBtn(true);
            lock (sendQueue) sendQueue.Clear();
            CloseUdpClient();
            msgId = 0;
            isSending = false;
            address.IsEnabled = true;
            port.IsEnabled = true;
            queryBtn.IsEnabled = false;
            UDPMsgList.Clear();
            AlarmIconGrid.Visibility = System.Windows.Visibility.Collapsed;
            SELDELIA.Util.DBService.recordLog(curAntId, Key("connectclose"), Key("connectclosesuccess"), Key("success"));
            setAllBtnEnabled(false);
            pollStatus.IsEnabled = false;
            testStatus.IsEnabled = false;
            MessageBox.Show(Key("connectclosesuccess"), Key("notice"));
        }

        private void queryBtn_Click(object sender, RoutedEventArgs e)
        {
            if (pollStatus.IsChecked == true)
            {
                MessageBox.Show(Key("pollrunnotice"));
                return;
            }
            SELDELIA.Util.DBService.recordLog(curAntId, Key("readQuick"), Key("readsuccess"), Key("success"));
            initData();
        }

        #endregion


        #region 标签状态

        private void antStatusBtn_Click(object sender, RoutedEventArgs e)
        {
           
            ShowAwait(Key("message.loading"));
            foreach (var item in AntennaList)
            {
                item.TagStatus = "-";
            }
            getAllAntStatus();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("tagstatus"), Key("tagstatussuccess"), Key("success"));
        }
        /// <summary>
        /// 导出标签状态
        /// </summary>
        private void exportstatusBtn_Click(object sender, RoutedEventArgs e)
        {
            Util.ExportDataUtil.ExportDataGridSaveAs(true, AntennaStatusGrid, new string[] { "index", "tagid", "taginfo", "tagtime", "tagstatus" });
        }
        #endregion

        #region 现有所有标签
        private void NowAntBtn_Click(object sender, RoutedEventArgs e)
        {

            ShowAwait(Key("message.loading"));
            AntennasList.Clear();
            foreach (var item in AntennasList)
            {
                item.TagStatus = "-";
            }
            getAllAntStatus();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("tagstatus"), Key("tagstatussuccess"), Key("success"));
        }

        private void exportTagScanBtn_Click(object sender, RoutedEventArgs e)
        {
            Util.ExportDataUtil.ExportDataGridSaveAs(true, AntennasGrid, new string[] { "index", "tagid" });
        }
        #endregion

        #region 告警信息
        /// <summary>
        /// 当前告警
        /// </summary>
        private void alarmStatusBtn_Click(object sender, RoutedEventArgs e)
        {

            ShowAwait(Key("message.loading"));
            getCurAlarm();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("currentalarm"), Key("alarmreadsuccess"), Key("success"));
        }

        /// <summary>
        /// 历史告警
        /// </summary>
        private void alarmHistoryBtn_Click(object sender, RoutedEventArgs e)
        {

            ShowAwait(Key("message.loading"));
            getAlarmHistory();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("alarmlog"), Key("logreadsuccess"), Key("success"));
        }


        /// <summary>
        /// 删除历史告警
        /// </summary>
        private void clearAlarmHistoryBtn_Click(object sender, RoutedEventArgs e)
        {

            ShowAwait(Key("message.loading"));
            clearAlarmHistory();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("alarmlog"), Key("clearlogsuccess"), Key("success"));
        }
        /// <summary>
        /// 导出历史报警
        /// </summary>
        private void exportAlarmHistoryBtn_Click(object sender, RoutedEventArgs e)
        {
            Util.ExportDataUtil.ExportDataGridSaveAs(true, AlarmHistoryGrid, new string[] { "index", "tagid", "alarm", "datetime" });
        }
        #endregion

        #region 参数设置
        private void frequencySet(object sender, EventArgs e)
        {
            string msg = frequency.Text;
            if (!double.TryParse(msg, out double num))
            {
                MessageBox.Show("You cannot enter text in this field. The value must be an number");
                frequency.Text = "";
                return;
            }
            if ((double.Parse(msg) > 1000) || (double.Parse(msg) < 800))
            {
                MessageBox.Show("Frequency is out of range. Valid range is from 800 to 1000");
                return;
            }
            ShowAwait(Key("message.loading"));
            
            SendMsg(UDPUtil.refreq(double.Parse(msg)));
            SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("setfresuccess"), Key("success"));
        }

        private void powerSet(object sender, EventArgs e)
        {
            string msg = power.Text;
            if (!int.TryParse(msg, out int num))
            {
                MessageBox.Show("You cannot enter text in this field. The value must be an integer");
                power.Text = "";
                return;
            }
            if ((int.Parse(msg) > 40) || (int.Parse(msg) < 10))
            {
                MessageBox.Show("Power is out of range. Valid range is from 10 to 40");
                return;
            }
            ShowAwait(Key("message.loading"));
            
            num = num < 10 ? 10 : num;
            num = num - 10;
            SendMsg(UDPUtil.retopower(num));
            SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("setpowersuccess"), Key("success"));
        }

        private void serialNumSet(object sender, EventArgs e)
        {
            if (serialNum.Text == "")
            {
                MessageBox.Show("The value connot be empty");
                return;
            }
            ShowAwait(Key("message.loading"));
            isReInit = true;
            string msg = serialNum.Text;
            string dsnHex = UDPUtil.date20sln(msg, 3);
            string s = "FFFFFFFF04000AFF170017A200" + dsnHex;
            byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(s));
            string hex = UDPUtil.getBufHexStr(buf);
            SendMsg(hex);
            SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("setseriasuccess"), Key("success"));
        }

        private void modelNameSet(object sender, EventArgs e)
        {

            if (modelName.Text == "")
            {
                MessageBox.Show("The value connot be empty");
                return;
            }
            ShowAwait(Key("message.loading"));

            isReInit = true;
            string msg = modelName.Text;
            string dsnHex = UDPUtil.date20sln(msg, 3);
            string s = "FFFFFFFF04000AFF170017A100" + dsnHex;
            byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(s));
            string hex = UDPUtil.getBufHexStr(buf);
            SendMsg(hex);
            SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("setmodelsuccess"), Key("success"));
        }


        private void dateTimeSet(object sender, EventArgs e)
        {
            ShowAwait(Key("message.loading"));
            
            string s = "FFFFFFFF04000AFF0A000AA300";
            string dsnHex = DateTime.Now.ToString("yyyyMMddHHmmss");
            string hex = s + dsnHex;
            byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(hex));
            hex = UDPUtil.getBufHexStr(buf);
            SendMsg(hex);
            SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("syntimesuccess"), Key("success"));
        }


        private void pollCycleSet(object sender, EventArgs e)
        {
            string msg = pollCycle.Text;
            int num = 0;
            if (!int.TryParse(msg, out num))
            {
                MessageBox.Show("You cannot enter text in this field. The value must be an integer");
                pollCycle.Text = "";
                return;
            }
            ShowAwait(Key("message.loading"));
            byte[] nByte = UDPUtil.intToByteArray(int.Parse(msg), 2);
            byte[] bytes = new byte[]{
            0xFF, 0xFF, 0xFF, 0XFF, 0X04, 0X00,0X0A,0XFF,0X05,0X00,0X05,0XB5 ,0x01,nByte[1],nByte[0]
               };
            string hex = UDPUtil.getBufHexStr(UDPUtil.Crc16Msg(bytes));

            SendMsg(hex);
            SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("pollcyclesuccess"), Key("success"));

        }

        private void alertCountSet(object sender, EventArgs e)
        {
            string s = "FFFFFFFF04000AFF050005B8010000";
            byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(s));
            string hex = UDPUtil.getBufHexStr(buf);
            SendMsg(hex);
        }


        private void alarmCycleSet(object sender, EventArgs e)
        {
            string msg = alarmCycle.Text;
            if (int.TryParse(msg, out int value) && value < 1)
            {
                MessageBox.Show("The value connot be < 1");
                return;
            }
            int num = 0;
            if (!int.TryParse(msg, out num))
            {
                MessageBox.Show("You cannot enter text in this field. The value must be an integer");
                alarmCycle.Text = "";
                return;
            }
            ShowAwait(Key("message.loading"));

            byte[] nByte = UDPUtil.intToByteArray(int.Parse(msg), 1);
            byte[] bytes = new byte[]{
            0xFF, 0xFF, 0xFF, 0XFF, 0X04, 0X00,0X0A,0XFF,0X04,0X00,0X04,0XBF ,0x01,nByte[0]
               };

            string hex = UDPUtil.getBufHexStr(UDPUtil.Crc16Msg(bytes));

            SendMsg(hex);
            SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("alarmcyclesuccess"), Key("success"));
        }

        private void pollStatusSet(object sender, EventArgs e)
        {
            ShowAwait(Key("message.loading"));

            isReInit = true;
            if (pollStatus.IsChecked == true)
            {
                byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes("FFFFFFFF04000AFF040004b40101"));
                string hex = UDPUtil.getBufHexStr(buf);
                SendMsg(hex);
                SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("pollopensuccess"), Key("success"));
            }
            else
            {
                byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes("FFFFFFFF04000AFF040004b40100"));
                string hex = UDPUtil.getBufHexStr(buf);
                SendMsg(hex);
                SELDELIA.Util.DBService.recordLog(curAntId, Key("setparam"), Key("pollclosesuccess"), Key("success"));
            }

        }

        private void testModeSet(object sender, RoutedEventArgs e)
        {
            ShowAwait(Key("message.loading"));

            isReInit = true;
            if (testStatus.IsChecked == true)
            {
                byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes("FFFFFFFF04000AFF040004B60101"));
                string hex = UDPUtil.getBufHexStr(buf);
                SendMsg(hex);
            }
            else
            {
                byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes("FFFFFFFF04000AFF040004B60100"));
                string hex = UDPUtil.getBufHexStr(buf);
                SendMsg(hex);
            }
        }

        #endregion

        #region 标签管理
        private void antRefreshBtn_Click(object sender, RoutedEventArgs e)
        {
            ShowAwait(Key("message.loading"));

            AntennaList.Clear();
            getAllAnt();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("tagmanager"), Key("tagreadsuccess"), Key("success"));
        }

        private void antNewBtn_Click(object sender, RoutedEventArgs e)
        {
            antWindow = new AntInfo(true, true, "", "", (AntennaList.Count + 1) + "", DateTime.Now.ToString("yyyyMMdd"), AntennaList);
            antWindow.sendMessage = new AntInfo.SendMessage(SendMsg);
            antWindow.Title = Key("new");
            antWindow.ShowDialog();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("tagmanager"), Key("addtagsuccess"), Key("success"));
        }

        private void antSelect_Click(object sender, RoutedEventArgs e)
        {
            CheckBox mb = (CheckBox)sender;
            foreach (var item in AntennaList)
            {
                if (mb.Tag.Equals(item.TagNum))
                {
                    item.isSelect = mb.IsChecked == true;
                    break;
                }
            }

        }

        private void antSelectAll_Click(object sender, RoutedEventArgs e)
        {
            CheckBox mb = (CheckBox)sender;
            foreach (var item in AntennaList)
            {
                item.isSelect = mb.IsChecked == true;
            }

        }

        private void antDeleteAllBtn_Click(object sender, RoutedEventArgs e)
        {
            int num = 0;
            string ids = "'0'";
            string yaliCode = "";
            foreach (var item in AntennaList)
            {
                if (item.isSelect == true)
                {
                    yaliCode += item.ProbenNum;
                    ids += ",'"+item.TagId+"'";
                    ++num;
                }
            }

            if (num == 0)
            {
                MessageBox.Show(Key("selectnullmsg"));
            }
            else
            {
                MessageBoxResult result = MessageBox.Show(Key("dellAllMsg").Replace("0", num + ""), Key("notice"), MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    ShowAwait(Key("message.loading"));
                    byte[] nByte = UDPUtil.intToByteArray(num*12, 2);
                    byte[] bytes = new byte[]{
                0xFF, 0xFF,0xFF,0XFF,0X04,0X00,0X03,0XFF,nByte[1],nByte[0]
            };
                    string s = UDPUtil.getBufHexStr(bytes) + yaliCode;


                    byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(s));
                    string hex = UDPUtil.getBufHexStr(buf);
                    SendMsg(hex);
                    Task.Run(() =>
                    {
                        Thread.Sleep(1000);
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            SELDELIA.Util.DBService.deleteTags(curAntId, ids);
                            SELDELIA.Util.DBService.getTags(curAntId, AntennaList);
                        });
                    });
                    SELDELIA.Util.DBService.recordLog(curAntId, Key("tagmanager"), Key("deltagsuccess"), Key("success"));
                }
            }
        }

        /// <summary>
        /// 导出天线信息
        /// </summary>
        private void exporttagBtn_Click(object sender, RoutedEventArgs e)
        {
            Util.ExportDataUtil.ExportDataGridSaveAs(true, AntennaGrid, new string[] { "index", "tagid", "taginfo", "tagtime" });
        }

        private void antDeleteBtn_Click(object sender, RoutedEventArgs e)
        {
            Button mb = (Button)sender;
            string id = mb.Tag.ToString();
            models.AntLabel temp = null;
            foreach (var item in AntennaList)
            {
                if (item.TagNum.Equals(id))
                {
                    temp = item; break;
                }
            }
            if (temp != null)
            {
                ShowAwait(Key("message.loading"));

                string s = "ffffffff040006ff0c00" + temp.ProbenNum;
                byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(s));
                string hex = UDPUtil.getBufHexStr(buf);
                SendMsg(hex);
                Task.Run(() =>
                {
                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        SELDELIA.Util.DBService.deleteTags(curAntId, "'" + temp.TagId + "'");
                        SELDELIA.Util.DBService.getTags(curAntId, AntennaList);
                    });
                });

            }
            SELDELIA.Util.DBService.recordLog(curAntId, Key("tagmanager"), Key("deltagsuccess"), Key("success"));
        }

        private void antModifyBtn_Click(object sender, RoutedEventArgs e)
        {
            Button mb = (Button)sender;
            string id = mb.Tag.ToString();
            models.AntLabel temp = null;
            foreach (var item in AntennaList)
            {
                if (item.TagNum.Equals(id))
                {
                    temp = item; break;
                }
            }
            if (temp != null)
            {
                antWindow = new AntInfo(true, false, id, temp.TagInfo, temp.TagId, temp.TagTime, AntennaList);
                antWindow.sendMessage = new AntInfo.SendMessage(SendMsg);
                antWindow.Title = Key("modify");
                antWindow.ShowDialog();
            }
            SELDELIA.Util.DBService.recordLog(curAntId, Key("tagmanager"), Key("modtagsuccess"), Key("success"));
        }

        private void antCopyBtn_Click(object sender, RoutedEventArgs e)
        {
            Button mb = (Button)sender;
            string id = mb.Tag.ToString();
            models.AntLabel temp = null;
            foreach (var item in AntennaList)
            {
                if (item.TagNum.Equals(id))
                {
                    temp = item; break;
                }
            }
            if (temp != null)
            {
                antWindow = new AntInfo(true, true, id, temp.TagInfo, (AntennaList.Count + 1) + "", DateTime.Now.ToString("yyyyMMdd"), AntennaList);
                antWindow.sendMessage = new AntInfo.SendMessage(SendMsg);
                antWindow.Title = Key("new");
                antWindow.ShowDialog();
                SELDELIA.Util.DBService.recordLog(curAntId, Key("tagmanager"), Key("addtagsuccess"), Key("success"));
            }

        }


        #endregion



        #region  消息日志
        private void console_Clear_Click(object sender, RoutedEventArgs e)
        {
            UDPMsgList.Clear();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("operaconsol"), Key("clearconsolsuccess"), Key("success"));
        }

        private void console_Export_Click(object sender, RoutedEventArgs e)
        {
            Util.ExportDataUtil.ExportDataGridSaveAs(true, consoleGrid, new string[] { "index", "datetime", "instruct", "detail" });
            SELDELIA.Util.DBService.recordLog(curAntId, Key("operaconsol"), Key("exportconsolsuccess"), Key("success"));
        }

        #endregion

        #region 语言切换

        private void changeLanguage_EN(object sender, RoutedEventArgs e)
        {
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                dictionaryList.Add(dictionary);
            }
            string requestedCulture = @"Resources\en-us.xaml";
            var resourceDictionary =
            dictionaryList.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
            Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
            Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            changeCNbtn.IsEnabled = true;
            changeENbtn.IsEnabled = false;
            DBService.updateLanguage("EN");
            SELDELIA.Util.DBService.recordLog(curAntId, Key("languagechange"), Key("enlanguage"), Key("success"));
        }

        private void changeLanguage_CN(object sender, RoutedEventArgs e)
        {
            List<ResourceDictionary> dictionaryList = new List<ResourceDictionary>();
            foreach (ResourceDictionary dictionary in Application.Current.Resources.MergedDictionaries)
            {
                dictionaryList.Add(dictionary);
            }
            string requestedCulture = @"Resources\zh-cn.xaml";
            var resourceDictionary =
            dictionaryList.FirstOrDefault(d => d.Source.OriginalString.Equals(requestedCulture));
            Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
            Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            changeCNbtn.IsEnabled = false;
            changeENbtn.IsEnabled = true;
            DBService.updateLanguage("CN");
            SELDELIA.Util.DBService.recordLog(curAntId, Key("languagechange"), Key("cnlanguage"), Key("success"));
        }

        #endregion



        #region 文件菜单

        /// <summary>
        /// 打开
        /// </summary>
        private void open_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog of = new OpenFileDialog
            {
                DefaultExt = "dll",
                Filter = "DB Files (*.dll)|*.dll|All files (*.*)|*.*",
                FilterIndex = 1
            };
            string dbFile = Environment.CurrentDirectory + "/data.dll";
            if (of.ShowDialog() == true && !string.Equals(System.IO.Path.GetFullPath(of.FileName), System.IO.Path.GetFullPath(dbFile), StringComparison.OrdinalIgnoreCase))
            {
                DbSqlite.DeleteDatabase("data.dll");
                System.IO.File.Copy(of.FileName, dbFile);
                DBService.initTables(false);
                DBService.getAlarms(curAntId, AlarmStatusList);
                DBService.getTags(curAntId, AntennaList);
                getParamList_Click(null, null);
                getLogList_Click(null, null);
            }
        }
        /// <summary>
        /// 导出
        /// </summary>
        private void save_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sf = new SaveFileDialog
            {
                DefaultExt = "dll",
                Filter = "DB Files (*.dll)|*.dll|All files (*.*)|*.*",
                FilterIndex = 1
            };
            if (sf.ShowDialog() == true)
            {
                System.IO.File.Copy(Environment.CurrentDirectory + "/data.dll", sf.FileName, true);
            }
        }


        #endregion

        #region  帮助菜单
        /// <summary>
        /// 软件升级
        /// </summary>
        private void checkUpdate()
        {
            checkUpdate(true);
        }

        //检查更新
        private void checkUpdate(bool silent)
        {
#if !DEBUG
            try
            {
                string versionNum = Key("versionNum");
                //加载xml文件，远程地址
                XmlReader.LoadXml("http://203.0.113.10:9080/omc/updateSELDELIA.xml");
                //解析根节点
                XmlElement root = XmlReader.GetXmlDocumentRoot();
                //获取子节点
                XmlNode node = XmlReader.ExchangeNodeElement(root);

                string version = XmlReader.GetXmlNodeInnerText(node, "version");

                string detail = XmlReader.GetXmlNodeInnerText(node, "detail");

                string path = XmlReader.GetXmlNodeInnerText(node, "path");

                if (version.CompareTo(versionNum) > 0)
                {
                    MessageBoxResult result = MessageBox.Show(detail, "Software update", MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.Yes)
                    {
                        string arguments = string.Join(" ", new[] { versionNum, version, detail, path, Environment.CurrentDirectory, "MMMMMM" }.Select(QuoteArgument));
                        Process.Start(Environment.CurrentDirectory + "/AutoUpdater.exe", arguments);
                        Application.Current.Dispatcher.Invoke(() => this.Close());
                    }

                }
                else if (!silent)
                {
                    MessageBox.Show(Key("lastversion"));
                }
            }
            catch (Exception e)
            {

                Loger.Print("checkUpdate error," + e.Message + ": " + e.StackTrace);
            }
#endif
        }

        private void checkUpdate_Click(object sender, RoutedEventArgs e)
        {
            checkUpdate(false);
        }

        //按命令行规则给单个参数加引号
        private static string QuoteArgument(string arg)
        {
            if (string.IsNullOrEmpty(arg)) return "\"\"";
            var sb = new System.Text.StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg)
            {
                if (c == '\\') { backslashes++; continue; }
                sb.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }
        /// <summary>
        /// 关于
        /// </summary>
        private void about_Click(object sender, RoutedEventArgs e)
        {
            MetroWindow aboutWindow = new About();
            aboutWindow.ShowDialog();
        }

        /// <summary>
        /// 系统初始化
        /// </summary>
        private void reset_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult res = MessageBox.Show("Are you sure?", "Reset System", MessageBoxButton.YesNo);
            if (res == MessageBoxResult.Yes)
            {
                DBService.initTables(true);
                SELDELIA.Util.DBService.recordLog(curAntId, Key("reset"), Key("resetsuccess"), Key("success"));
                MessageBox.Show(Key("success"));
            }
        }

        /// <summary>
        /// 退出系统
        /// </summary>
        private void exit_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult res = MessageBox.Show("Are you sure?", "Exit System", MessageBoxButton.YesNo);
            if (res == MessageBoxResult.Yes)
            {
                SELDELIA.Util.DBService.recordLog(curAntId, Key("exit"), Key("exitsuccess"), Key("success"));
                CloseUdpClient();
                Close();
            }
        }
        #endregion


        #region 标签切换

        /// <summary>
        /// 点击菜单
        /// </summary>
        private void contentTab_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (udpClient == null)
            {
                return;
            }
            var tabCon = sender as MetroTabControl;
            if (tabCon.SelectedIndex == 1)
            {
                return;
            }
            else if (tabCon.SelectedIndex == 2)
            {
                return;
            }
            else if (tabCon.SelectedIndex == 4)
            {
                getParamList_Click(sender, e);
            }
            else if (tabCon.SelectedIndex == 5)
            {
                logPageNav.CurrentPage = 1;
                getLogList_Click(sender, e);
            }
        }



        private void getLogList_Click(object sender, RoutedEventArgs e)
        {
            ShowAwait(Key("message.loading"));

            OperaLogList.Clear();
            int pageSize = 15;
            int listAll = SELDELIA.Util.DBService.getLogListCount(curAntId, logSearchName.Text, logSTime.Text, logETime.Text);
            logPageNav.TotalPage = (listAll % pageSize) == 0 ? listAll / pageSize : (listAll / pageSize) + 1;
            SELDELIA.Util.DBService.getLogListByPage(OperaLogList, pageSize, logPageNav.CurrentPage, curAntId, logSearchName.Text, logSTime.Text, logETime.Text);

            CloseAwait();

        }

        private void getParamList_Click(object sender, RoutedEventArgs e)
        {
            ShowAwait(Key("message.loading"));

            AntParamList.Clear();
            SELDELIA.Util.DBService.getParamDicList(AntParamList, curAntId, paramSearchName.Text);
            CloseAwait();
        }

        #endregion

        #region 参数字典配置

        private void paramNewBtn_Click(object sender, RoutedEventArgs e)
        {
            ParamDic antWindow = new ParamDic(true, true, "", "", "", "", "", "", "", "", DateTime.Now.ToString("yyyyMMdd"));

            antWindow.Title = Key("new");
            antWindow.ShowDialog();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("customparam"), Key("addparamsuccess"), Key("success"));
        }

        private void paramModifyBtn_Click(object sender, RoutedEventArgs e)
        {
            Button mb = (Button)sender;
            string id = mb.Tag.ToString();
            models.AntParam temp = SELDELIA.Util.DBService.getParamDic(id, curAntId);

            ParamDic antWindow = new ParamDic(true, false, temp.ParamId, temp.ParamName, temp.RwType, temp.GetOID, temp.SetOID, temp.ParamType, temp.GetRule, temp.SetRule,temp.CTime);

            antWindow.Title = Key("modify");
            antWindow.ShowDialog();
            SELDELIA.Util.DBService.recordLog(curAntId, Key("customparam"), Key("modparamsuccess"), Key("success"));
        }

        private void paramDeleteBtn_Click(object sender, RoutedEventArgs e)
        {

            ShowAwait(Key("message.loading"));

            Button mb = (Button)sender;
            string id = mb.Tag.ToString();
            models.AntParam temp = null;
            foreach (var item in AntParamList)
            {
                if (item.ParamId.Equals(id))
                {
                    temp = item; break;
                }
            }
            if (temp != null)
            {
                SELDELIA.Util.DBService.deleteParamDic(temp.ParamId);
                Task.Run(() =>
                {
                    Thread.Sleep(1000);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        AntParamList.Remove(temp);
                        SELDELIA.Util.DBService.recordLog(curAntId, Key("customparam"), Key("delparamsuccess"), Key("success"));
                        CloseAwait();
                    });
                });
            }
        }

        private void cycleNumSet(object sender, EventArgs e)
        {
            string msg = cycleNum.Text;
            int num = 0;
            if (!int.TryParse(msg, out num))
            {
                MessageBox.Show("You cannot enter text in this field. The value must be an integer");
                cycleNum.Text = "25";
                return;
            }
            if ((int.Parse(msg) > 60) || (int.Parse(msg) < 1))
            {
                MessageBox.Show("The value is out of range. Valid range is from 1 to 60");
                return;
            }
            try
            {
                SELDELIA.Util.DBService.updateCycleNum(int.Parse(cycleNum.Text));
            }
            catch (Exception)
            {
                cycleNum.Text = "25";
            }

        }

        private async void customParamSet(object sender, EventArgs e)
        {
            ShowAwait(Key("message.loading"));

            customTextBox = sender as MetroTextBox;
            string id = customTextBox.Tag.ToString();
            customAntparam = SELDELIA.Util.DBService.getParamDic(id, curAntId);
            string setCode = paramCodeValue(customAntparam.SetOID, customTextBox.Text);


            byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(setCode));
            string hex = UDPUtil.getBufHexStr(buf);

            isCustomSend = true;
            SendMsg(hex);
            await Task.Delay(2000);
            CloseAwait();
        }
        private async void customParamGet(object sender, EventArgs e)
        {
            ShowAwait(Key("message.loading"));
            customTextBox = sender as MetroTextBox;
            string id = customTextBox.Tag.ToString();
            customAntparam = SELDELIA.Util.DBService.getParamDic(id, curAntId);
            string getCode = customAntparam.GetOID;
            
            byte[] buf = UDPUtil.Crc16Msg(UDPUtil.getHexBytes(getCode));
            string hex = UDPUtil.getBufHexStr(buf);

            isCustomSend = true;
            SendMsg(hex);
            await Task.Delay(2000);
            CloseAwait();
        }

        private void decoderCustomMsg(string message)
        {
            string controlLength = message.Substring(10, 2);//主机指令长度
            string control = message.Substring(12, 2);//主机指令
            string instruct = message.Substring(14, 2);//信令
            string controlCode = message.Substring(16, 2);//动作码
            int valueLen = int.Parse(message.Substring(20, 2) + message.Substring(18, 2), System.Globalization.NumberStyles.HexNumber);

            if (controlCode.Equals("01"))
            {
                string value = message.Substring(22, valueLen * 2);
                if (controlLength.Equals("04") && (instruct.Equals("09") || instruct.Equals("0A")))
                {
                    int registerLen = int.Parse(value.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                    if (registerLen > 0)
                    {
                        valueLen = registerLen - 3;
                        value = value.Substring(6, valueLen * 2);
                        paramValue(valueLen, value);
                       
                    }
                    else
                    {
                        MessageBox.Show(Key("success"));
                    }
                }
                else
                {
                    paramValue(valueLen, value);
                }
                isCustomSend = false;
                CloseAwait();
            }
            else if (controlCode.Equals("02"))//报文自动回省
            {
                isCustomSend = false;
                CloseAwait();
                MessageBox.Show(Key("connectfail5"));
            }
            else if (controlCode.Equals("03"))//否定
            {
                isCustomSend = false;
                CloseAwait();
                MessageBox.Show(Key("connectfail3"));
            }
            isCustomSend = false;
            CloseAwait();
        }

        private string paramCodeValue(string message, string value)
        {
            string controlLength = message.Substring(8, 2);//主机指令长度
            string control = message.Substring(10, 2);//主机指令
            string instruct = message.Substring(12, 2);//信令
            string controlCode = message.Substring(14, 2);//动作码
            int valueLen = int.Parse(message.Substring(18, 2) + message.Substring(16, 2), System.Globalization.NumberStyles.HexNumber);
            string valueDef = message.Substring(20, valueLen * 2);
            string prefix = message.Substring(0, 20);
            if (controlLength.Equals("04") && (instruct.Equals("09") || instruct.Equals("0A")))
            {
                valueLen = int.Parse(valueDef.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                valueLen -= 3;
                prefix = message.Substring(0, 26);
            }


            value = UDPUtil.expressionValue(customAntparam.SetRule, value);
            if (customAntparam.ParamType == "Integer")
            {
                byte[] valueByte = UDPUtil.intToByteArray(int.Parse(value), valueLen);
                string valueHex = UDPUtil.getBufHexStr(valueByte);
                prefix = prefix + valueHex;
            }
            else if (customAntparam.ParamType == "BCB")
            {
                string valueHex = value;
                for (int i = value.Length; i < valueLen * 2; i++)
                {
                    valueHex = "0" + valueHex;
                }
                prefix = prefix + valueHex;
            }
            else
            {
                string valueHex = UDPUtil.str2HexStr(value);
                string v16 = valueHex;
                for (int i = 0; i < valueLen * 2 - valueHex.Length; i++)
                {
                    v16 = "0" + v16;
                }
                prefix = prefix + v16;
            }
            return prefix;
        }

        private void paramValue(int valueLen, string value)
        {
            if (customAntparam.ParamType == "Integer")
            {
                string sValue = "";
                for (int i = valueLen - 1; i >= 0; i--)
                {
                    sValue += value.Substring(i * 2, 2);
                }
                sValue = UDPUtil.del0(sValue, 0);
                customTextBox.Text = UDPUtil.expressionValue(customAntparam.GetRule, int.Parse(sValue, System.Globalization.NumberStyles.HexNumber) + "");
            }
            else if (customAntparam.ParamType == "BCB")
            {
                value = UDPUtil.del0(value, 0);
                customTextBox.Text = UDPUtil.expressionValue(customAntparam.GetRule, value);
            }
            else
            {
                value = UDPUtil.del0(value, 1);
                customTextBox.Text = UDPUtil.expressionValue(customAntparam.GetRule, value);
            }
            customAntparam.ParamValue = customTextBox.Text.Replace("\0" + "\0", "");
            SELDELIA.Util.DBService.saveParamValue(customAntparam.ParamId, customAntparam.ParamValue, curAntId);

        }

        #endregion
        #region 返回多语言key的值
        private string Key(string key)
        {
            return Application.Current.FindResource(key) as string;
        }
        #endregion

        /// <summary>
        /// 关闭时，退出UDP连接
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            SELDELIA.Util.DBService.recordLog(curAntId, Key("exit"), Key("exitsuccess"), Key("success"));
            CloseUdpClient();
        }

        /// <summary>
        /// 退出应用
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            System.Environment.Exit(0);
        }

        /// <summary>
        /// 禁止参数设置输入数字以外的
        /// </summary>
        private void TextBoxForText_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.D9)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }


        #region 轮询周期设置
        /// <summary>
        /// 限制120~3600,限制非空
        /// </summary>
        private void TextBoxForText_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string content = pollCycle.Text;
                if ("" == content || null == content)
                {
                    return;
                }

                int iMax = int.Parse(pollCycle.Text);
                pollCycle.Text = iMax + "";
                if (iMax <= 3600 && iMax >= 120)
                {

                    return;
                }
                else
                {
                    pollCycle.Text = pollCycle.Text.Remove(2);
                    pollCycle.SelectionStart = pollCycle.Text.Length;
                }
            }
            catch (Exception)
            {

            }

        }
        #endregion

        #region 报警周期设置
        /// <summary>
        /// 限制1~250,限制非空
        /// </summary>
        private void alarmCycleSet_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string content = alarmCycle.Text;
                if ("" == content || null == content)
                {
                    return;
                }

                int iMax = int.Parse(alarmCycle.Text);
                alarmCycle.Text = iMax + "";
                if (iMax <= 250 && iMax >= 1)
                {

                    return;
                }
                else
                {
                    MessageBox.Show("Please enter 1 ~ 250");
                    alarmCycle.Text = alarmCycle.Text.Remove(2);
                    alarmCycle.SelectionStart = alarmCycle.Text.Length;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(" please try again");

            }
        }
        /// <summary>
        /// 禁止报警周期输入数字以外的
        /// </summary>
        private void alarmCycleSet_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.NumPad9)
            {
                e.Handled = false;
            }
            else if (e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.D9)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }
        #endregion

        private void AlarmStatusGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
