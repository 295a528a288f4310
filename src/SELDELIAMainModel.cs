/*
 * Holds the main window's bindable state: the title, the current antenna endpoint, the label,
 * alarm, parameter and log collections, and a flag that enables the edit buttons. Each property
 * setter stores the value and raises PropertyChanged under the property's name, so WPF bindings
 * refresh when a whole value or collection is replaced. Changes to items inside a collection are
 * reported by ObservableCollection itself, not by these setters. Nothing is shared between
 * properties, and no call order is needed beyond having application resources loaded before
 * construction.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using SELDELIA.Util;
using SELDELIA.models;

namespace SELDELIA
{
    public class SELDELIAMainModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every setter passes its property name as a literal string, so renaming a property means
        /// changing that string too, or its bindings stop updating.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// This is evaluated when the model is constructed and reads the application's resources
        /// through UDPUtil.Key, so the versionNum resource must already be loaded at that point.
        /// </summary>
        private string _title = "SELDELIA " + UDPUtil.Key("versionNum");

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }
        /// <summary>
        /// Starts with a preset address and port, both stored as strings, so the window has an
        /// endpoint before the user enters one.
        /// </summary>
        private AntInfo _ant = new AntInfo() {IpAddress = "192.168.1.101",Port="8050" };
        /// <summary>
        /// 用于配置工艺流程卡信息
        /// </summary>
        public AntInfo Ant
        {
            get { return _ant; }
            set
            {
                _ant = value;
                OnPropertyChanged("Ant");
            }
        }

        /// <summary>
        /// Replacing the collection through the setter raises a change for AntennaList, while
        /// adding or removing items is reported by the collection itself.
        /// </summary>
        private ObservableCollection<AntLabel> _antennaList = new ObservableCollection<AntLabel>();
        /// <summary>
        /// 用于存储DataGrid中的Label列表
        /// </summary>
        public ObservableCollection<AntLabel> AntennaList
        {
            get { return _antennaList; }
            set
            {
                _antennaList = value;
                OnPropertyChanged("AntennaList");
            }
        }

        /// <summary>
        /// A second label collection, separate from AntennaList, with its own change notification.
        /// </summary>
        private ObservableCollection<AntLabel> _antennasList = new ObservableCollection<AntLabel>();
        /// <summary>
        /// 用于存储DataGrid中的Label列表
        /// </summary>
        public ObservableCollection<AntLabel> AntennasList
        {
            get { return _antennasList; }
            set
            {
                _antennasList = value;
                OnPropertyChanged("AntennasList");
            }
        }

        private ObservableCollection<Alarm> _alarmStatusList = new ObservableCollection<Alarm>();
        /// <summary>
        /// 用于保存报警列表
        /// </summary>
        public ObservableCollection<Alarm> AlarmStatusList
        {
            get { return _alarmStatusList; }
            set
            {
                _alarmStatusList = value;
                OnPropertyChanged("AlarmStatusList");
            }
        }


        private ObservableCollection<AlarmHistory> _alarmHistoryList = new ObservableCollection<AlarmHistory>();

        /// <summary>
        /// 历史报警信息保存
        /// </summary>
        public ObservableCollection<AlarmHistory> AlarmHistoryList
        {
            get { return _alarmHistoryList; }
            set
            {
                _alarmHistoryList = value;
                OnPropertyChanged("AlarmHistoryList");
            }
        }


        private ObservableCollection<AntParam> _antParamList = new ObservableCollection<AntParam>();
        /// <summary>
        /// 用来保存查询到的天线参数
        /// </summary>
        public ObservableCollection<AntParam> AntParamList
        {
            get { return _antParamList; }
            set {
                _antParamList = value;
                OnPropertyChanged("AntParamList");
            }
        }

        private ObservableCollection<OperaLog> _operaLogList = new ObservableCollection<OperaLog>();
        /// <summary>
        /// 用来保存操作日志
        /// </summary>
        public ObservableCollection<OperaLog> OperaLogList
        {
            get { return _operaLogList; }
            set
            {
                _operaLogList = value;
                OnPropertyChanged("OperaLogList");
            }
        }

        /// <summary>
        /// 用来保存历史报警Model对象
        /// </summary>
        private ObservableCollection<DataSourceModel> _AlarmHistoryTemp = new ObservableCollection<DataSourceModel>();



        private ObservableCollection<OperaLog> _operaLogList1 = new ObservableCollection<OperaLog>();
        /// <summary>
        /// 工艺流程卡
        /// </summary>
        public ObservableCollection<OperaLog> OperaLogList1
        {
            get { return _operaLogList1; }
            set
            {
                _operaLogList1 = value;
                OnPropertyChanged("OperaLogList1");
            }
        }

        /// <summary>
        /// A single flag shared by several edit buttons, so turning it off disables all of them
        /// together.
        /// </summary>
        private bool _btnEnabled = true;

        /// <summary>
        /// 输出功率、天线频率、采样时间、工作模式、快速开启共享工艺流程路参数修改按钮是否可点击
        /// </summary>
        public bool BtnEnabled { 
            get { return _btnEnabled; }
            set {
                _btnEnabled = value;
                OnPropertyChanged("BtnEnabled");
            }
        }
    }
}
