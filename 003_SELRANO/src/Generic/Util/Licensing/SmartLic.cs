/*
 * Stores and checks one product's license on the surveillance server, and also provides the dialog
 * that imports it. SmartLic is a shared singleton. It builds two check values from the system SLC,
 * which it reads through EnvironmentManager, and validates a product license code with them. It
 * reads and writes an encrypted blob kept in custom settings as a smartlic/licinfo XML node.
 * SmartLicenseForm takes the code in two 4-character boxes and then a .lic file.
 * SmartProductLicense wraps the singleton. Every change it makes decrypts the blob, edits the XML,
 * re-encrypts and writes it, then calls actualizeLicenses so its cached fields match the stored
 * data.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;

using System.Windows.Forms;
using System.IO;

using VideoOS.Platform;

namespace SELRANO.Generic.Util.Licensing {
  /// <summary>
  /// This class manages the SmartLic (BrateVik License) Information stored on the Surveillance Server for your plugin.
  /// </summary>
  public class SmartLic
  {

    /// <summary>
    /// Magigc number to skip SLC check
    /// </summary>
    private string magicNumber = "FB842A8A";
    /// <summary>
    /// ProductKey
    /// </summary>
    private string _ProductKey = "Unknown";
    /// <summary>
    /// EncryptedLicenseInformation
    /// </summary>
    private string _EncryptedLicenseInfo = "";
    /// <summary>
    /// DecryptedLicenseInformation
    /// </summary>
    private string _DecryptedLicenseInfo = "";
    /// <summary>
    /// Active instance
    /// </summary>
    private static SmartLic instance;
    /// <summary>
    /// CalbeviaSoftwareLicenseCode of the System
    /// </summary>
    private string _CalbeviaSLC;
    /// <summary>
    /// ProductDefinition of the License Information
    /// </summary>
    private ProductDefinition _ProductDefintion;
    /// <summary>
    /// Return the Magic Number to skip SLC check. DO NOT USE THIS IN PRODUCTIVE ENVIRONEMTN
    /// </summary>
    public string MagicNumber 
    {
      get { return magicNumber; }
    }
    /// <summary>
    /// Returns the CalbeviaSLC.
    /// </summary>
    public string CalbeviaSLC
    {
        get { return _CalbeviaSLC; }
    }
    /// <summary>
    /// Returns the PRODUCTKEY (ProductLicenseCode that the customer bought)
    /// </summary>
    public string ProductKey
    {
            get
            {
            return _ProductKey;
            }
            set
            {
            _ProductKey = value;
            }
    }
    /// <summary>
    /// Return the encryptedLicenseInfo
    /// </summary>
    /// <returns></returns>
    public string EncryptedLicenseInfo
    {
        get { return _EncryptedLicenseInfo; }
        set { _EncryptedLicenseInfo = value; }
    }

    public string DecryptedLicenseInfo
    {
        get { return _DecryptedLicenseInfo; }
    }
    /// <summary>
    /// ProductDefinition of the License Information
    /// </summary>
    public ProductDefinition ProductDefintion
    {
        get { return _ProductDefintion; }
        set { _ProductDefintion = value; }
    }
      
  /// <summary>
  /// Private so that the only way to get an object is Instance, which also fills in the SLC and the
  /// product definition.
  /// </summary>
  private SmartLic()
        {
        }
    /// <summary>
    /// GUID 
    /// </summary>
    /// <returns></returns>
    private static Guid m_id()
        {
            return new Guid("25B6E0D6-271A-4a4f-80B0-A841C14CB050");
        }
    /// <summary>
    /// Returns active instance
    /// </summary>
    /// <returns></returns>
    public static SmartLic Instance(ProductDefinition productDefintion)
        {
            // Creates the object only once, but every call replaces the product definition and
            // rereads the SLC, so the most recent caller's definition wins for everyone.
            if (instance == null)
            {
                instance = new SmartLic();
            }
            instance._ProductDefintion = productDefintion;
            instance._CalbeviaSLC = EnvironmentManager.Instance.SystemLicense.SLC;
            if (EnvironmentManager.Instance.MasterSite.ServerId.ServerType.Equals("XPCO"))
            {
                instance._CalbeviaSLC = EnvironmentManager.Instance.SystemLicense.SLC;
            }
            return instance;
        }
    /// <summary>
    /// First value 
    /// </summary>
    /// <returns></returns>
    private string getFirst()
    {
        // After the dashes are removed, takes the 4 characters that start 8 from the end; for
        // "ABC-1234-5678" this gives "ABC12345678" (length 11), then Substring(3,4) = "1234", and
        // the plugin name is appended. It throws if fewer than 8 characters remain or if the SLC
        // is null.
        string s = _CalbeviaSLC.Replace("-", "");
        int i = s.Length;
        return s.Substring((i - 8), 4) + _ProductDefintion.SmartPluginName;
    }
    /// <summary>
    /// Second returns check value...
    /// </summary>
    /// <returns></returns>
    private string getSecond()
    {
        string s = _CalbeviaSLC.Replace("-", "");
        int i = s.Length;
        // Takes the last 4 characters; for "ABC12345678", Substring(7,4) = "5678".
        return s.Substring(i - 4, 4);
    }
    /// <summary>
    /// Checks the passed PLC
    /// </summary>
    /// <param name="plc"></param>
    /// <returns></returns>
    internal bool checkPLC(string plc)
    {
        // Picks the SLC first, because getFirst and getSecond read _CalbeviaSLC; this call also
        // leaves the field changed for later encryption and decryption.
        if (plc.Equals(magicNumber))
        {
            _CalbeviaSLC = "000-0000-0000";
        }
        else
        {
            instance._CalbeviaSLC = EnvironmentManager.Instance.SystemLicense.SLC;
        }
       string f = getFirst();
       string s = getSecond();
       int result = -1;
       try
       {
           // Only a return value of 1 counts as a pass; any exception leaves result at -1, and the
           // method returns false.
           result = cccdll.net.ControlChecker.Control(plc, f, s);
       }
       catch (Exception)
       {
       }
       return result == 1;
    }
    /// <summary>
    /// Return the decrytped License Informations
    /// </summary>
    /// <returns></returns>
    public XmlNode getDecryptedLicenseInformation()
    {
      XmlNode resultNode = null;
      try
      {
        // Expects the stored node to have a licinfo child with plc and enc attributes; a null read
        // or a missing attribute throws, the catch below swallows it, and the method returns null.
        XmlNode settingsDocNodes = readEncryptedLicenseDataNode().SelectSingleNode("licinfo");
        string productKeyToUse = settingsDocNodes.Attributes["plc"].InnerText;
        string encryptedLicenseInformation = settingsDocNodes.Attributes["enc"].InnerText;

        // The SLC has to be set before getFirst builds the key, so the decryption key depends on
        // the code stored in the node.
        if (productKeyToUse.Equals(magicNumber))
        {
            _CalbeviaSLC = "000-0000-0000";
        }
        else
        {
            instance._CalbeviaSLC = EnvironmentManager.Instance.SystemLicense.SLC;
        }

        // The key is the stored code, an underscore and getFirst(), so data written under a
        // different SLC or code fails to decrypt, and the method returns null.
        string decryptedLicenseInformation = CryptorEngine.Decrypt(encryptedLicenseInformation, productKeyToUse + "_" + this.getFirst());

        XmlDocument newEncryptedLicenseDataNode = new XmlDocument();
        newEncryptedLicenseDataNode.LoadXml(decryptedLicenseInformation);
        resultNode = newEncryptedLicenseDataNode.FirstChild;
        // These fields change only after the decrypted text has parsed as XML, so any successful
        // read also loads the stored key into the singleton.
        _ProductKey = productKeyToUse;
        _EncryptedLicenseInfo = encryptedLicenseInformation;
      }
      catch (Exception)
      {
          //customSettingsData is not an xml format
      }
      return resultNode;
    }
    /// <summary>
    /// Sets the License informations and return if the operation was succesful.
    /// </summary>
    /// <param name="plc"></param>
    /// <param name="encryptedLicenseInformation"></param>
    /// <returns></returns>
    public bool setLicenseInformation(string plc, XmlNode encryptedLicenseInformation, bool setExpirationDate)
    {
        if (plc.Equals(magicNumber))
        {
            _CalbeviaSLC = "000-0000-0000";
        }
        // Encrypts the document's inner XML with the current _ProductKey; every caller shown
        // passes this.ProductKey as plc, so this key matches the one the string overload uses to
        // decrypt.
        string encStr = CryptorEngine.Encrypt(encryptedLicenseInformation.InnerXml, _ProductKey + "_" + this.getFirst());
        return this.setLicenseInformation(plc, encStr, setExpirationDate);
    }
    /// <summary>
    /// Sets the License informations and return if the operation was succesful.
    /// </summary>
    /// <param name="plc">Produktlizenzcode </param>
    /// <param name="encryptedLicenseInformation">encrypted License Information</param>
    /// <returns>if successful</returns>
    public bool setLicenseInformation(string plc, string encryptedLicenseInformation, bool setExpirationDate)
    {
      try
      {
            // checkPLC always runs first because of the short-circuit order, which refreshes the
            // SLC; a true flag then lets the write go ahead even when the check fails.
            if (this.checkPLC(plc) || setExpirationDate)
            {
                _ProductKey = plc;
                _EncryptedLicenseInfo = encryptedLicenseInformation;
                try
                {
                    // A trial decryption: if the blob does not decrypt under this key it throws,
                    // the inner catch skips the write, and the method returns false.
                    _DecryptedLicenseInfo = CryptorEngine.Decrypt(_EncryptedLicenseInfo, _ProductKey + "_" + this.getFirst());
                    // Builds the same layout that getDecryptedLicenseInformation reads back: a
                    // smartlic root with one licinfo element that carries the plc and enc
                    // attributes.
                    string toWrite = "<?xml version='1.0' encoding='utf-8'?>" +
                                        "<smartlic version='1.0'>" +
                                        "<licinfo plc='" + plc + "' enc='" + _EncryptedLicenseInfo +
                                        "'/>" +
                                    "</smartlic>";
                    XmlDocument settingsDoc = new XmlDocument();
                    settingsDoc.LoadXml(toWrite);
                    // Only the smartlic element is handed to the writer, not the whole document
                    // with its declaration.
                    bool result = writeEncryptedLicenseNodeData(settingsDoc);
                    return result;
                }
                catch (Exception)
                {
                }
            }
      }
      catch (Exception)
      {
      }
      return false;
    }
    /// <summary>
    /// Read license Plugin Node
    /// </summary>
    /// <returns></returns>
    private XmlNode readEncryptedLicenseDataNode()
    {
        try
        {
            // Any failure gives null; getDecryptedLicenseInformation then throws internally and
            // returns null.
            return SELRANO.SmartDesk.Alarm.Util.CustomServerService.CustomServerCommandService.ReadCustomSettingsData(_ProductDefintion.SmartLicensePluginId);
            
        }
        catch (Exception)
        {
        }
        return null;
    }
    /// <summary>
    /// Write License Plugin Node
    /// </summary>
    /// <param name="settingsDoc"></param>
    /// <returns></returns>
    private bool writeEncryptedLicenseNodeData(XmlDocument settingsDoc)
    {
        try
        {
            SELRANO.SmartDesk.Alarm.Util.CustomServerService.CustomServerCommandService.WriteCustomSettingsData(_ProductDefintion.SmartLicensePluginId, settingsDoc.SelectSingleNode("smartlic"));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
    /// <summary>
    /// Resets CustomSettings
    /// </summary>
    /// <returns></returns>
    public bool resetCustomSettingData()
    {
        // Leaves an empty smartlic root, so later reads find no licinfo and report no license.
        string toWrite = "<?xml version='1.0' encoding='utf-8'?>" +
                                        "<smartlic version='1.0'>" +
                                    "</smartlic>";
        XmlDocument settingsDoc = new XmlDocument();
        settingsDoc.LoadXml(toWrite);
        SELRANO.SmartDesk.Alarm.Util.CustomServerService.CustomServerCommandService.WriteCustomSettingsData(_ProductDefintion.SmartLicensePluginId, settingsDoc);
        // Puts the fields back to their initial values; the write above is not wrapped, so an
        // exception from it propagates before they are reset.
        _ProductKey = "Unknown";
        _EncryptedLicenseInfo = "";
        _DecryptedLicenseInfo = "";
        return true;
    }
     private string getStringFromBase64(string str)
     {
         byte[] data = Convert.FromBase64String(str);
         return System.Text.Encoding.UTF8.GetString(data);
     }
     private string getBase64FromString(string str)
     {
         return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(str));  
     }

  }//End of Smartlic Class

 

  /// <summary>
  /// Simple From for entering PLC and License File
  /// </summary>
  public class SmartLicenseForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// The shared singleton; a successful file import here changes the state that
    /// SmartProductLicense reads.
    /// </summary>
    private SmartLic _SmartLic;
    /// <summary>
    /// Contructor
    /// </summary>
    /// <param name="smartLic"></param>
    public SmartLicenseForm(SmartLic smartLic)
    {
      _SmartLic = smartLic;
      InitializeComponent();
      _LblSlc.Text = smartLic.CalbeviaSLC;
      // A stored key is shown split as its first 4 characters and the rest; for example "ABCD1234"
      // shows as "ABCD" and "1234".
      if (!smartLic.ProductKey.Equals("Unknown"))
      {
        _TxtPLC1.Text = smartLic.ProductKey.Substring(0, 4);
        _TxtPLC2.Text = smartLic.ProductKey.Substring(4);
      }
    }

    private void plc1_TextChanged(object sender, System.EventArgs e)
    {
      checkPLC();
    }

    private void plc2_TextChanged(object sender, System.EventArgs e)
    {
      checkPLC();
    }

    private void checkPLC()
    {
      // The checker runs only when both boxes hold exactly 4 characters (MaxLength is 4). Both
      // groups sit in the same rectangle, so switching their Visible flags decides which step the
      // user sees.
      if (_TxtPLC1.Text.Length == 4 && _TxtPLC2.Text.Length == 4)
      {
        if (_SmartLic.checkPLC(_TxtPLC1.Text + _TxtPLC2.Text))
        {
          _GrpPLC.Visible = false;
          _GrpLicenseFile.Visible = true;
        }
        else
        {
          _GrpPLC.Visible = true;
          _GrpLicenseFile.Visible = false;
        }
      }
      else
      {
        _GrpPLC.Visible = true;
        _GrpLicenseFile.Visible = false;
      }
    }
    /// <summary>
    /// BackButton
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void _BtnBack_Click(object sender, EventArgs e)
    {
        _GrpPLC.Visible = true;
        _GrpLicenseFile.Visible = false;
    }
    /// <summary>
    /// Clicking the button first resets the view from the license-file step back to the code step,
    /// since both groups share one position.
    /// </summary>
    private void _BtnLoadLicFile_Click(object sender, EventArgs e)
    {
      if (_FileDialogeOpenLicenseFile.ShowDialog() == DialogResult.OK)
      {
        _TxtLicFilePath.Text = _FileDialogeOpenLicenseFile.FileName;
        StreamReader fileReader = new StreamReader(_FileDialogeOpenLicenseFile.OpenFile());
        string licInfo = "";
        bool readLicenseLine = false;
        // Stops at the first line that starts with the short plugin name, then drops that name
        // plus one separator character; with the short name "ABC", the line "ABC:xyz" gives "xyz".
        while (!readLicenseLine && !fileReader.EndOfStream)
        {
          string line = fileReader.ReadLine();
          if (line.StartsWith(_SmartLic.ProductDefintion.SmartPluginNameShort))
          {
            licInfo = line.Substring(_SmartLic.ProductDefintion.SmartPluginNameShort.Length + 1);
            readLicenseLine = true;
          }
        }
        // An empty result means no matching line was found. Passing false means the code in the
        // boxes must pass checkPLC again. Setting DialogResult to OK closes the modal dialog.
        if (licInfo != string.Empty && _SmartLic.setLicenseInformation(_TxtPLC1.Text + _TxtPLC2.Text, licInfo, false))
        {
          this.DialogResult = DialogResult.OK;
        }
        else
        {
          _LblWarningFile.Visible = true;
        }
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// The two group boxes are created at the same location and size; only _GrpPLC starts visible.
    /// </summary>
    private System.Windows.Forms.GroupBox _GrpLicenseFile;
    private System.Windows.Forms.Label _LblWarningFile;
    private System.Windows.Forms.TextBox _TxtLicFilePath;
    private System.Windows.Forms.Button _BtnLoadLicFile;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.GroupBox _GrpPLC;
    private System.Windows.Forms.Label _LblSlc;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox _TxtPLC2;
    private System.Windows.Forms.TextBox _TxtPLC1;
    private System.Windows.Forms.Button _BtnCancel;
    private System.Windows.Forms.OpenFileDialog _FileDialogeOpenLicenseFile;
    private System.Windows.Forms.Button _BtnBack;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this._GrpLicenseFile = new System.Windows.Forms.GroupBox();
      this._LblWarningFile = new System.Windows.Forms.Label();
      this._TxtLicFilePath = new System.Windows.Forms.TextBox();
      this._BtnLoadLicFile = new System.Windows.Forms.Button();
      this.label4 = new System.Windows.Forms.Label();
      this._GrpPLC = new System.Windows.Forms.GroupBox();
      this._LblSlc = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this._TxtPLC2 = new System.Windows.Forms.TextBox();
      this._TxtPLC1 = new System.Windows.Forms.TextBox();
      this._BtnCancel = new System.Windows.Forms.Button();
      this._FileDialogeOpenLicenseFile = new System.Windows.Forms.OpenFileDialog();
      this._BtnBack = new System.Windows.Forms.Button();
      this._GrpLicenseFile.SuspendLayout();
      this._GrpPLC.SuspendLayout();
      this.SuspendLayout();
      // 
      // _GrpLicenseFile
      // 
      this._GrpLicenseFile.Controls.Add(this._LblWarningFile);
      this._GrpLicenseFile.Controls.Add(this._TxtLicFilePath);
      this._GrpLicenseFile.Controls.Add(this._BtnLoadLicFile);
      this._GrpLicenseFile.Controls.Add(this.label4);
      this._GrpLicenseFile.Location = new System.Drawing.Point(18, 15);
      this._GrpLicenseFile.Name = "_GrpLicenseFile";
      this._GrpLicenseFile.Size = new System.Drawing.Size(371, 132);
      this._GrpLicenseFile.TabIndex = 6;
      this._GrpLicenseFile.TabStop = false;
      this._GrpLicenseFile.Text = "BrateVik License file:";
      this._GrpLicenseFile.Visible = false;
      // 
      // _LblWarningFile
      // 
      this._LblWarningFile.AutoSize = true;
      this._LblWarningFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._LblWarningFile.ForeColor = System.Drawing.Color.Red;
      this._LblWarningFile.Location = new System.Drawing.Point(20, 96);
      this._LblWarningFile.Name = "_LblWarningFile";
      this._LblWarningFile.Size = new System.Drawing.Size(219, 16);
      this._LblWarningFile.TabIndex = 6;
      this._LblWarningFile.Text = "Not a valid Smart License File!";
      this._LblWarningFile.Visible = false;
      // 
      // _TxtLicFilePath
      // 
      this._TxtLicFilePath.Location = new System.Drawing.Point(23, 59);
      this._TxtLicFilePath.Name = "_TxtLicFilePath";
      this._TxtLicFilePath.Size = new System.Drawing.Size(340, 20);
      this._TxtLicFilePath.TabIndex = 5;
      // 
      // _BtnLoadLicFile
      // 
      this._BtnLoadLicFile.Location = new System.Drawing.Point(277, 93);
      this._BtnLoadLicFile.Name = "_BtnLoadLicFile";
      this._BtnLoadLicFile.Size = new System.Drawing.Size(86, 23);
      this._BtnLoadLicFile.TabIndex = 4;
      this._BtnLoadLicFile.Text = "Search";
      this._BtnLoadLicFile.UseVisualStyleBackColor = true;
      this._BtnLoadLicFile.Click += new System.EventHandler(this._BtnLoadLicFile_Click);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(20, 33);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(186, 13);
      this.label4.TabIndex = 3;
      this.label4.Text = "Load the BrateVik License File:";
      // 
      // _GrpPLC
      // 
      this._GrpPLC.Controls.Add(this._LblSlc);
      this._GrpPLC.Controls.Add(this.label2);
      this._GrpPLC.Controls.Add(this.label1);
      this._GrpPLC.Controls.Add(this._TxtPLC2);
      this._GrpPLC.Controls.Add(this._TxtPLC1);
      this._GrpPLC.Location = new System.Drawing.Point(18, 15);
      this._GrpPLC.Name = "_GrpPLC";
      this._GrpPLC.Size = new System.Drawing.Size(371, 132);
      this._GrpPLC.TabIndex = 5;
      this._GrpPLC.TabStop = false;
      this._GrpPLC.Text = "BrateVik License Code:";
      // 
      // _LblSlc
      // 
      this._LblSlc.AutoSize = true;
      this._LblSlc.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._LblSlc.Location = new System.Drawing.Point(122, 59);
      this._LblSlc.Name = "_LblSlc";
      this._LblSlc.Size = new System.Drawing.Size(133, 20);
      this._LblSlc.TabIndex = 4;
      this._LblSlc.Text = "7A2-0000-0000";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(39, 33);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(300, 13);
      this.label2.TabIndex = 3;
      this.label2.Text = "Enter the BrateVik License Code for the Calbevia SLC:";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(184, 99);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(10, 13);
      this.label1.TabIndex = 2;
      this.label1.Text = "-";
      // 
      // _TxtPLC2
      // 
      this._TxtPLC2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._TxtPLC2.Location = new System.Drawing.Point(201, 91);
      this._TxtPLC2.MaxLength = 4;
      this._TxtPLC2.Name = "_TxtPLC2";
      this._TxtPLC2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this._TxtPLC2.Size = new System.Drawing.Size(60, 26);
      this._TxtPLC2.TabIndex = 1;
      this._TxtPLC2.TextChanged += new System.EventHandler(this.plc2_TextChanged);
      // 
      // _TxtPLC1
      // 
      this._TxtPLC1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this._TxtPLC1.Location = new System.Drawing.Point(119, 91);
      this._TxtPLC1.MaxLength = 4;
      this._TxtPLC1.Name = "_TxtPLC1";
      this._TxtPLC1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
      this._TxtPLC1.Size = new System.Drawing.Size(60, 26);
      this._TxtPLC1.TabIndex = 0;
      // 
      // _BtnCancel
      // 
      this._BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Abort;
      this._BtnCancel.Location = new System.Drawing.Point(294, 160);
      this._BtnCancel.Name = "_BtnCancel";
      this._BtnCancel.Size = new System.Drawing.Size(86, 23);
      this._BtnCancel.TabIndex = 4;
      this._BtnCancel.Text = "Abort";
      this._BtnCancel.UseVisualStyleBackColor = true;
      // 
      // _FileDialogeOpenLicenseFile
      // 
      this._FileDialogeOpenLicenseFile.DefaultExt = "*.lic";
      this._FileDialogeOpenLicenseFile.Filter = "License file (*.lic)|*.lic";
      this._FileDialogeOpenLicenseFile.Title = "Load License File";
      // 
      // _BtnBack
      // 
      this._BtnBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._BtnBack.Location = new System.Drawing.Point(18, 160);
      this._BtnBack.Name = "_BtnBack";
      this._BtnBack.Size = new System.Drawing.Size(86, 23);
      this._BtnBack.TabIndex = 7;
      this._BtnBack.Text = "Back";
      this._BtnBack.UseVisualStyleBackColor = true;
      this._BtnBack.Click += new System.EventHandler(this._BtnBack_Click);
      // 
      // SmartLicenseForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(407, 199);
      this.Controls.Add(this._BtnBack);
      this.Controls.Add(this._BtnCancel);
      this.Controls.Add(this._GrpLicenseFile);
      this.Controls.Add(this._GrpPLC);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "SmartLicenseForm";
      this.Text = "BrateVik License Import";
      this._GrpLicenseFile.ResumeLayout(false);
      this._GrpLicenseFile.PerformLayout();
      this._GrpPLC.ResumeLayout(false);
      this._GrpPLC.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
      
  }//End of Class SmartLicenceForm



  /// <summary>
  /// Class to perform a Product license action, based on the ProductDefinition of the product.
  /// </summary>
  public class SmartProductLicense
  {
    /// <summary>
    /// The singleton from SmartLic.Instance, shared with every other SmartProductLicense.
    /// </summary>
    SmartLic smartLic;
    /// <summary>
    /// The maximum number of items; if the amount attribute fails to parse, it keeps its previous
    /// value.
    /// </summary>
    private int _LicenseAmount;
    private List<string> _licensedItems = new List<string>();
    private string _LicenseType = "";
    private string _licenseComment = "";
    private string _licensedToName = "";
    private string _licensedToCompany = "";
    /// <summary>
    /// MinValue stands for no expiration data: isLicenseValid accepts it, getItemLicensed rejects
    /// it.
    /// </summary>
    private DateTime _expiringDate = DateTime.MinValue;
    private ProductDefinition _ProductDefinition;

    /// <summary>
    /// Constructs a new SmartProductLicense Object based on the DRARIVEL_Environment where the License can be found.
    /// </summary>
    public SmartProductLicense(ProductDefinition productDefinition)
    {
        _ProductDefinition = productDefinition;
      // Instance must run before actualizeLicenses, because decryption reads the product
      // definition's plugin id and the SLC that Instance sets.
      this.smartLic = SmartLic.Instance(_ProductDefinition);
      actualizeLicenses();
    }
    /// <summary>
    /// Checks if the License is valid.
    /// </summary>
    /// <returns></returns>
    public bool isLicenseValid()
    {
    //Check if license is PLUGIN valid (decryptable)

        //For each Customer (Company) we have a ONE PLC on the Plugin-State
        //If we have already something on the PLC-State
        //but the PLC on the license information is different we have to remove the informaiton on the Customer-State and inform the User!
        
        bool result = false;

        //PLC on the BrateVik License information is compatible to the PLC on the License Information
        bool safetyReset = false;
        // A failed code check does not end the method here; it returns false only when a
        // decryptable license also exists.
        if (!this.checkPLC())
        {
            safetyReset = true;
        }
        if (this.ProductKey.Equals("Unknown"))
        {
            //Not initialised product key => if either different from encryption key or no old 
            // license information was available
            return false;
        }
        if (safetyReset && this.hasLicenseInfo())
        {
            //Product Key was fixed due to the transition from 1 license per Plugin to 1 license per Product.
            //We have no chance to validate valid license information.
            return false;
        }

  
        // Comparing short date strings means any time on MinValue's or MaxValue's calendar day
        // matches, unlike LicenseHasExpired, which compares exact ticks.
        if (this.LicenseExpirationDate.ToShortDateString().Equals(DateTime.MinValue.ToShortDateString()))
        {
            //no license given => Licensing  turned of!
            return true;
        }
        if (this.LicenseExpirationDate.ToShortDateString().Equals(DateTime.MaxValue.ToShortDateString()))
        {
            //no license given => Licensing  turned unlimited!
            return true;
        }
        // For example, an expiration one hour ago has fewer ticks than now, so the result is
        // false; one hour ahead gives true.
        if (this.LicenseExpirationDate.Ticks  < DateTime.Now.Ticks)
        {
            return false;
        }

        if (this.LicenseExpirationDate.Ticks >= DateTime.Now.Ticks)
        {
            return true;
        }
        return result;
    }
    /// <summary>
    /// Checks if the Provided PLC is passing Calbevia SLC check
    /// </summary>
    /// <returns></returns>
    public bool checkPLC()
    {
        return smartLic.checkPLC(this.ProductKey);
    }
    /// <summary>
    /// Update the Expirationdate in the License Information
    /// </summary>
    /// <param name="dateTime"></param>
    /// <returns></returns>
    public bool UpdateExpirationDate(DateTime dateTime)
    {
        // Writes only when the new date is earlier than the current one; a MinValue expiration has
        // 0 ticks, so it is never shortened, and those cases return true without writing.
        if (this._expiringDate.Ticks > dateTime.Ticks)
        {
            XmlNode licenseInfo = this.smartLic.getDecryptedLicenseInformation();

            try
            {
                XmlDocument newSettingsDoc = new XmlDocument();
                newSettingsDoc.LoadXml(licenseInfo.OuterXml);
                // The date is written with the current culture's ToString, and actualizeLicenses
                // reads it back with DateTime.Parse; a missing expiration attribute throws here
                // and falls through.
                newSettingsDoc.FirstChild.Attributes["expiration"].InnerText = dateTime.ToString();
                bool result = smartLic.setLicenseInformation(this.ProductKey, newSettingsDoc, true);
                actualizeLicenses();
                return result;
            }
            catch (Exception)
            {
            }

        }
        return true;
    }
    /// <summary>
    /// Return the licensed item Hostnames
    /// </summary>
    public List<string> LicensedHostnames
    {
      set
      {
        _licensedItems = value;
      }
      get
      {
        return _licensedItems;
      }
    }

    /// <summary>
    /// Returns the upper limit of the licensed client
    /// </summary>
    public int LicenseAmount
    {
      get
      {
        return _LicenseAmount;
      }
    }
    /// <summary>
    /// Return the number of already licensed clients
    /// </summary>
    public int LicenseUsed
    {
      get
      {
        // Counts the cached list, so it reflects the last actualizeLicenses call, not the stored
        // data.
        return LicensedHostnames.Count;
      }
    }

    /// <summary>
    /// Returns the license type
    /// </summary>
    public string LicenseType
    {
      get
      {
        return _LicenseType;
      }
    }

    /// <summary>
    /// Returns the Comment for the current license
    /// </summary>
    public string LicenseComment
    {
      get
      {
        return _licenseComment;
      }
    }
    /// <summary>
    /// Returns the Person that the license is sold to
    /// </summary>
    public string LicensedToName
    {
      get
      {
        return _licensedToName;
      }
    }

    /// <summary>
    /// Returns the Company that the license is sold to
    /// </summary>
    public string LicensedToCompany
    {
      get
      {
        return _licensedToCompany;
      }
    }

    /// <summary>
    /// The expiration Date of the license
    /// </summary>
    public DateTime LicenseExpirationDate
    {
      get
      {
        return _expiringDate;
      }
    }

    /// <summary>
    /// The CalbeviaSLC, needed for getting the licensing PLC
    /// </summary>
    public string CalbeviaSLC
    {
        get
        {
            return smartLic.CalbeviaSLC;
        }
    }

    /// <summary>
    /// The actual Productlicense Code of the product to check
    /// </summary>
    public string ProductKey
    {
        get
        {
            // Delegates to the singleton, so setting it changes the key for every holder.
            return smartLic.ProductKey;
        }
        set
        {
            smartLic.ProductKey = value;
        }
    }
    /// <summary>
    /// Returns flag that License Info are filled in this environment
    /// </summary>
    /// <returns></returns>
    public bool hasLicenseInfo()
    {
        // Decrypts every time it is called, and a successful read also reloads ProductKey and the
        // SLC in the singleton.
        if (this.smartLic.getDecryptedLicenseInformation() == null)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Check if the current entity has a License
    /// </summary>
    public bool getItemLicensed(string itemToCheck)
    {
        // Requires an expiration strictly in the future, and compares item names
        // case-insensitively with ToLower.
        if (_expiringDate > DateTime.Now)
        {
            foreach (string licensedItem in _licensedItems)
            {
                if (licensedItem.ToLower().Equals(itemToCheck.ToLower())) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Add the currently connected client to the list of licensed clients  
    /// </summary>
    public bool addCurrentClient(string itemString)
    {

        // Checks capacity against the cache; with an amount of 3 and 3 cached items, the method
        // returns false before reading anything.
        if (this.LicenseUsed >= _LicenseAmount) return false;
        foreach (string licensedItem in _licensedItems)
        {
        //remove doppelgänger
            if (licensedItem.ToLower().Equals(itemString.ToLower()))
            {
                return false;
            }
        }
        

        // Decrypts the stored data again instead of using the cache, so the new item is added to
        // the current persisted XML.
        XmlNode licenseInfo = this.smartLic.getDecryptedLicenseInformation();
        if (licenseInfo == null) return false;

        try
        {
            XmlDocument newSettingsDoc = new XmlDocument();
            newSettingsDoc.LoadXml(licenseInfo.OuterXml);

            XmlElement newClientNode = newSettingsDoc.CreateElement("item");
            XmlAttribute attr = newSettingsDoc.CreateAttribute("id");

            attr.Value = itemString;
            newClientNode.Attributes.Append(attr);

            // The new item element goes under the product's item node inside the root; a missing
            // node throws, is caught, and the method returns false.
            newSettingsDoc.DocumentElement.SelectSingleNode(_ProductDefinition.ProductItemNodeName).AppendChild(newClientNode);

            // Passing true lets the write go ahead even if checkPLC fails; the cache is then
            // rebuilt from the stored data.
            bool result = smartLic.setLicenseInformation(this.ProductKey, newSettingsDoc, true);
            actualizeLicenses();
            return result;

        }
        catch (Exception)
        {
        }
        return false;
    }

    /// <summary>
    /// Remove the forwarded client name from the list of licensed clients
    /// </summary>
    /// <param name="clientName"></param>
    /// <returns></returns>
    public bool removeCurrentClient(string clientName)
    {
        bool found = false;
        // Looks in the cache first; the XML is read and rewritten only when the name is found
        // there.
        foreach (string licensedItem in _licensedItems)
        {
            if (licensedItem.ToLower().Equals(clientName.ToLower()))
            {
                found = true;
            }
        }
        if (found)
        {
            XmlNode licenseInfo = this.smartLic.getDecryptedLicenseInformation();
            if (licenseInfo == null) return false;
            try
            {
                XmlNodeList licensedClients = licenseInfo.SelectSingleNode(_ProductDefinition.ProductItemNodeName).SelectNodes("item");

                // Removes only the first item whose id matches case-insensitively.
                for (int i = 0; i < licensedClients.Count; i++)
                {
                    if (licensedClients[i].Attributes["id"].InnerText.ToLower().Equals(clientName.ToLower()))
                    {
                        licensedClients[i].ParentNode.RemoveChild(licensedClients[i]);
                        break;
                    }
                }
                XmlDocument newSettingsDoc = new XmlDocument();
                newSettingsDoc.LoadXml(licenseInfo.OuterXml);

                // Passing false means the stored key must pass checkPLC, otherwise nothing is
                // written.
                bool result = smartLic.setLicenseInformation(this.ProductKey, newSettingsDoc, false);
                actualizeLicenses();
                return result;
            }
            catch (Exception)
            {
            }
        }
        return false;
    }
    /// <summary>
    /// Removes all licenses from the licensing file!
    /// </summary>
    public void resetAllLicenses()
    {
        smartLic.resetCustomSettingData();
        actualizeLicenses();
    }
    /// <summary>
    /// Opens the LicFile Form and let the user import a new licfile
    /// </summary>
    /// <returns></returns>
    public bool openAddLicenseForm()
    {
      // The dialog works on the same singleton, and the cache is refreshed only when the import
      // succeeded.
      SmartLicenseForm detailForm = new SmartLicenseForm(smartLic);
      if (detailForm.ShowDialog() == DialogResult.OK)
      {
        actualizeLicenses();
        return true;
      }
      return false;
    }
    /// <summary>
    /// Check license and actualize information
    /// </summary>
    private void actualizeLicenses()
    {
        XmlNode licinfo = smartLic.getDecryptedLicenseInformation();
        // When nothing can be decrypted, every field goes back to its unlicensed default,
        // including a fresh empty list.
        if (licinfo == null)
        {
            this._LicenseAmount = 0;
            this._LicenseType = "Unlicensed";
            this._licenseComment = "";
            this._licensedToCompany = "";
            this._licensedToName = "";
            this._licensedItems = new List<string>();
            this._expiringDate = DateTime.MinValue;
            return;
        }

        try
        {

            XmlNode licensedItems = licinfo.SelectSingleNode(_ProductDefinition.ProductItemNodeName);
            try{
                this._LicenseAmount = Int32.Parse(licensedItems.Attributes["amount"].InnerText);
            }
            catch (Exception)
            {

            }
            
            
            // A missing attribute throws, and the outer catch leaves expiration and items at their
            // previous values.
            this._LicenseType = licinfo.Attributes["lictype"].InnerText;
            this._licenseComment = licinfo.Attributes["comment"].InnerText;
            this._licensedToCompany = licinfo.Attributes["company"].InnerText;
            this._licensedToName = licinfo.Attributes["name"].InnerText;
            try
            {
                this._expiringDate = DateTime.Parse(licinfo.Attributes["expiration"].InnerText);
            }
            catch (Exception)
            {

            }

            // Clears the existing list in place before refilling it, so any list reference handed
            // out through LicensedHostnames sees the change.
            this._licensedItems.Clear();
            
            foreach (XmlNode licensedClient in licensedItems.SelectNodes("item"))
            {
                string clientName = licensedClient.Attributes["id"].InnerText;
                this._licensedItems.Add(clientName);
            }
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Treats MinValue and MaxValue as never expired, and compares exact ticks against the current
    /// time.
    /// </summary>
    public bool LicenseHasExpired
    {
        get
        {
            if (this.LicenseExpirationDate.Ticks == DateTime.MinValue.Ticks)
            {
                return false;
            }
            if (this.LicenseExpirationDate.Ticks == DateTime.MaxValue.Ticks)
            {
                return false;
            }
            if (this.LicenseExpirationDate.Ticks < DateTime.Now.Ticks)
            {
                return true;
            }
            if (this.LicenseExpirationDate.Ticks >= DateTime.Now.Ticks)
            {
                return false;
            }
            return true;
        }
    }
  }//End of SmartProductLicense
}//End of Namespace
