using SNMPBDGE;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using VideoOS.Server.Server.ProxyClasses;

namespace VideoOS.Server.Proxy.Recorder
{
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class OutputGetStateCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal OutputGetStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public IOState Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (IOState)this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class SequencesGetTypesCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SequencesGetTypesCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SequenceType[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SequenceType[])this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class SequencesGetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SequencesGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SequenceEntry[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SequenceEntry[])this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class SequencesGetAroundCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SequencesGetAroundCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SequenceEntry[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SequenceEntry[])this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class SequencesGetAroundWithSpanCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SequencesGetAroundWithSpanCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SequenceEntry[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SequenceEntry[])this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class TimeLineInformationGetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal TimeLineInformationGetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public TimeLineInformationData[] Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (TimeLineInformationData[])this.results[0];
            }
        }
    }

    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class SmartSearchGetStatusCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SmartSearchGetStatusCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SmartSearchStatus Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SmartSearchStatus)this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class SmartSearchGetResultCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal SmartSearchGetResultCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public SmartSearchResult Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (SmartSearchResult)this.results[0];
            }
        }
    }

    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class JPEGGetAtCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal JPEGGetAtCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public JPEGData Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (JPEGData)this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class JPEGGetAtOrBeforeCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal JPEGGetAtOrBeforeCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public JPEGData Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (JPEGData)this.results[0];
            }
        }
    }

    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class JPEGGetAtOrAfterCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal JPEGGetAtOrAfterCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public JPEGData Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (JPEGData)this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class InputGetStateCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal InputGetStateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public IOState Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (IOState)this.results[0];
            }
        }
    }

    [DebuggerStepThrough]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class PTZGetAbsolutePositionCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;

        internal PTZGetAbsolutePositionCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public PTZArgs Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (PTZArgs)this.results[0];
            }
        }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [DebuggerStepThrough]
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class PTZArgs
    {
        private PTZPairDouble[] movementField;

        private PTZPairDouble[] speedField;

        private PTZPairBoolean[] automaticField;

        private bool normalizedField;

        [XmlElement("movement")]
        public PTZPairDouble[] movement
        {
            get
            {
                return this.movementField;
            }
            set
            {
                this.movementField = value;
            }
        }

        [XmlElement("speed")]
        public PTZPairDouble[] speed
        {
            get
            {
                return this.speedField;
            }
            set
            {
                this.speedField = value;
            }
        }

        [XmlElement("automatic")]
        public PTZPairBoolean[] automatic
        {
            get
            {
                return this.automaticField;
            }
            set
            {
                this.automaticField = value;
            }
        }

        public bool Normalized
        {
            get
            {
                return this.normalizedField;
            }
            set
            {
                this.normalizedField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class PTZPairDouble
    {
        private string nameField;

        private double valueField;

        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public double value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class JPEGData
    {
        private DateTime timeField;

        private byte[] dataField;

        public DateTime Time
        {
            get
            {
                return this.timeField;
            }
            set
            {
                this.timeField = value;
            }
        }

        [XmlElement(DataType = "base64Binary")]
        public byte[] Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class LiveStreamDevice
    {
        private Guid deviceIDField;

        private LiveStreamSetting[] liveStreamSettingsField;

        public Guid DeviceID
        {
            get
            {
                return this.deviceIDField;
            }
            set
            {
                this.deviceIDField = value;
            }
        }

        public LiveStreamSetting[] LiveStreamSettings
        {
            get
            {
                return this.liveStreamSettingsField;
            }
            set
            {
                this.liveStreamSettingsField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class SmartSearchResult
    {
        private DateTime imageTimeField;

        private ImageMask motionMaskField;

        public DateTime ImageTime
        {
            get
            {
                return this.imageTimeField;
            }
            set
            {
                this.imageTimeField = value;
            }
        }

        public ImageMask MotionMask
        {
            get
            {
                return this.motionMaskField;
            }
            set
            {
                this.motionMaskField = value;
            }
        }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [Serializable]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class ImageMask
    {
        private Size sizeField;

        private string maskField;

        public Size Size
        {
            get
            {
                return this.sizeField;
            }
            set
            {
                this.sizeField = value;
            }
        }

        public string Mask
        {
            get
            {
                return this.maskField;
            }
            set
            {
                this.maskField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class Size
    {
        private int widthField;

        private int heightField;

        public int Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }

        public int Height
        {
            get
            {
                return this.heightField;
            }
            set
            {
                this.heightField = value;
            }
        }
    }

    [Serializable]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [DesignerCategory("code")]
    public class SmartSearchStatus
    {
        private DateTime currentSearchTimeField;

        private SmartSearchStatusType statusField;

        public DateTime CurrentSearchTime
        {
            get
            {
                return this.currentSearchTimeField;
            }
            set
            {
                this.currentSearchTimeField = value;
            }
        }

        public SmartSearchStatusType Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    public class TimeLineInformationData
    {
        private Guid deviceIdField;

        private Guid typeField;

        private DateTime beginTimeField;

        private TimeDuration intervalField;

        private int countField;

        private string dataField;

        public Guid DeviceId
        {
            get
            {
                return this.deviceIdField;
            }
            set
            {
                this.deviceIdField = value;
            }
        }

        public Guid Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        public DateTime BeginTime
        {
            get
            {
                return this.beginTimeField;
            }
            set
            {
                this.beginTimeField = value;
            }
        }

        public TimeDuration Interval
        {
            get
            {
                return this.intervalField;
            }
            set
            {
                this.intervalField = value;
            }
        }

        public int Count
        {
            get
            {
                return this.countField;
            }
            set
            {
                this.countField = value;
            }
        }

        public string Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }
    }

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    public class TimeDuration
    {
        private long microSecondsField;

        public long MicroSeconds
        {
            get
            {
                return this.microSecondsField;
            }
            set
            {
                this.microSecondsField = value;
            }
        }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [Serializable]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class SequenceEntry
    {
        private DateTime timeBeginField;

        private DateTime timeTriggedField;

        private DateTime timeEndField;

        public DateTime TimeBegin
        {
            get
            {
                return this.timeBeginField;
            }
            set
            {
                this.timeBeginField = value;
            }
        }

        public DateTime TimeTrigged
        {
            get
            {
                return this.timeTriggedField;
            }
            set
            {
                this.timeTriggedField = value;
            }
        }

        public DateTime TimeEnd
        {
            get
            {
                return this.timeEndField;
            }
            set
            {
                this.timeEndField = value;
            }
        }
    }

    [XmlType(Namespace = "http://videoos.net/2/MeltaLioCSRecorderCommand")]
    [DebuggerStepThrough]
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("wsdl", "2.0.50727.42")]
    public class PTZPairBoolean
    {
        private string nameField;

        private bool valueField;

        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public bool value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
