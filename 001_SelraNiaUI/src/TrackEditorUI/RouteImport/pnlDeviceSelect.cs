/*
 * Wizard page for route import where the user picks a data source (a device brand or a file
 * format) and a communication interface. The result is kept in selectedImportObject. Checking a
 * source radio creates a new DataImport object and records its code in ProgramSettings. It then
 * calls SetCommunicationInterface, which enables only the interface controls that object supports
 * and checks the one matching its comm_interface. That check raises the interface radio's handler,
 * which writes comm_interface back and records its own code. The Back, Next and Exit buttons hand
 * navigation to the WizzardPanel base.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using SelraNia.UI.TrainingUI.Profile;
using SelraNia.UI.Dialog;
using SelraNia.UI.TrainingUI.Wizzard;
using DataImport;
using DataImport.KML;

namespace SelraNia.UI.TrackEditorUI.RouteImport
{
    using Resource = SelraNia.UI.TrainingUI.Profile.Resource;

    public class pnlDeviceSelect : WizzardPanel
    {
        /// <summary>
        /// Dispose disposes this container only when it is non-null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Null after construction. Each source handler that builds an object replaces it, and so
        /// does button1_Click. The interface handlers and btFileChoose_Click dereference it without
        /// a null check.
        /// </summary>
        public ImportDataObject selectedImportObject;
        private Button btnExit;
        private Button btnNext;
        protected Label lbHelp;
        private GroupBox grpDeviceBrand;
        private RadioButton chkPolar;
        private RadioButton chkTrainingPeaks;
        private RadioButton chkGarmin;
        private RadioButton chkTalroDor;
        private RadioButton chkSuunto;
        private GroupBox groupBox1;
        private Button btFileChoose;
        private TextBox txtFilePath;
        private RadioButton chkInterfaceFILE;
        private RadioButton chkInterfaceANT;
        private RadioButton chkInterfaceBluetooth;
        private RadioButton chkInterfaceIrDa;
        private RadioButton chkInterfaceUSB;
        private RadioButton chkInterfaceCOM;
        private RadioButton chkANT;
        private RadioButton chkKML;
        private RadioButton chkGPX;
        private CheckBox checkBox1;
        private Label lbChoosePort;
        /// <summary>
        /// Refilled from the system's serial port list each time SetCommunicationInterface runs for
        /// a COM-capable object.
        /// </summary>
        private ComboBox cmbCOMPort;
        private Label lbIPAddress;
        private MaskedTextBox txtIpAddress;
        private RadioButton chkInterfaceTcpIp;
        private Label label4;
        private Label lbInterfaceFileDescr;
        /// <summary>
        /// Shared by btFileChoose_Click and button1_Click. It starts with Multiselect true.
        /// </summary>
        private OpenFileDialog openImportDataFile;
        private PictureBox pictureBox4;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox7;
        private PictureBox pictureBox6;
        private Button button1;
        private TextBox txtFileName_new;
        protected Label label2;
        private Label label1;

        public pnlDeviceSelect(WizzardHeader h)
            : base(h)
        {
            // selectedImportObject is set to null only after the designer code has run.
            InitializeComponent();

            this.selectedImportObject = null;            
        }

        /// <summary>
        /// Calls the handler of each checked source radio with null arguments, which rebuilds
        /// selectedImportObject and reapplies the interface setup. The source radios share
        /// grpDeviceBrand, so at most one of them is checked. chkInterfaceTcpIp sits in groupBox1
        /// and is tested last, so when it is checked it sets TCPIP on the newly built object.
        /// </summary>
        private void SetDeviceObject()
        {
            if (this.chkPolar.Checked == true)
                this.radioButton1_CheckedChanged(null, null);
            if (this.chkSuunto.Checked == true)
                this.chkSuunto_CheckedChanged(null, null);
            if (this.chkTalroDor.Checked == true)
                this.chkTalroDor_CheckedChanged(null, null);
            if (this.chkGarmin.Checked == true)
                this.chkGarmin_CheckedChanged(null, null);
            if (this.chkTrainingPeaks.Checked == true)
                this.chkTrainingPeaks_CheckedChanged(null,null);
            if (this.chkGPX.Checked == true)
                this.chkGPX_CheckedChanged(null, null);
            if (this.chkKML.Checked == true)
                this.chkKML_CheckedChanged(null, null);
            if (this.chkANT.Checked == true)
                this.chkANT_CheckedChanged(null, null);                            
            if (this.chkInterfaceTcpIp.Checked == true)
                this.chkInterfaceTcpIp_CheckedChanged(null, null);
        }

        /// <summary>
        /// Returns false only when no import object exists yet, and then changes no controls.
        /// Otherwise it returns true.
        /// </summary>
        private bool SetCommunicationInterface()
        {
            if (this.selectedImportObject == null)
                return false;
       
            if (this.selectedImportObject.CanConnectViaCOM)
            {
                this.chkInterfaceCOM.Enabled = true;
                this.cmbCOMPort.Enabled = true;
                this.lbChoosePort.Enabled = true;

                this.cmbCOMPort.Items.Clear();
                // GetPortNames gives an empty array when the machine has no serial ports. In that
                // case the COM controls are disabled even for a COM-capable object.
                string[] portList = SerialPort.GetPortNames();

                if (portList.Length <= 0)
                {
                    this.chkInterfaceCOM.Enabled = false;
                    this.cmbCOMPort.Enabled = false;
                    this.lbChoosePort.Enabled = false;
                }

                else
                {
                    this.cmbCOMPort.Items.AddRange(portList);
                    // For ports {"COM3", "COM5"} the combo lists both and preselects COM3.
                    this.cmbCOMPort.SelectedIndex = 0;
                }
            }
            else
            {
                this.chkInterfaceCOM.Enabled = false;
                this.cmbCOMPort.Enabled = false;
                this.lbChoosePort.Enabled = false;
            }            

            // These four interfaces have no extra input controls, so only their radios follow the
            // capability flags.
            this.chkInterfaceUSB.Enabled = this.selectedImportObject.CanConnectViaUSB;
            this.chkInterfaceIrDa.Enabled = this.selectedImportObject.CanConnectViaIrDA;
            this.chkInterfaceBluetooth.Enabled = this.selectedImportObject.CanConnectViaBlueTooth;
            this.chkInterfaceANT.Enabled = this.selectedImportObject.CanConnectViaANT;

            if (this.selectedImportObject.CanConnectViaFile)
            {
                this.chkInterfaceFILE.Enabled = true;
                this.txtFilePath.Enabled = true;
                this.btFileChoose.Enabled = true;
                // The description text is replaced only for file-capable objects. Otherwise the
                // previous text stays, shown disabled.
                this.lbInterfaceFileDescr.Text = this.selectedImportObject.DescrFile;
                this.lbInterfaceFileDescr.Enabled = true;
            }
            else
            {
                this.chkInterfaceFILE.Enabled = false;
                this.txtFilePath.Enabled = false;
                this.btFileChoose.Enabled = false;
                this.lbInterfaceFileDescr.Enabled = false;
            }

            if (this.selectedImportObject.CanConnectViaTCPIP)
            {
                this.chkInterfaceTcpIp.Enabled = true;
                this.txtIpAddress.Enabled = true;                
                this.lbIPAddress.Enabled = true;
            }
            else
            {
                this.chkInterfaceTcpIp.Enabled = false;
                this.txtIpAddress.Enabled = false;
                this.lbIPAddress.Enabled = false;
            }

                                    
            // Setting Checked raises CheckedChanged only when the state changes. The matching
            // chkInterface handler then stores comm_interface and LastInterfaceForRoute. If the
            // radio is already checked, no event fires. Radios are checked here even when they
            // were just disabled.
            switch (this.selectedImportObject.comm_interface)
            {
                case enumCommInterface.COM:
                    this.chkInterfaceCOM.Checked = true;
                    break;

                case enumCommInterface.IrDA:
                    this.chkInterfaceIrDa.Checked = true;
                    break;

                case enumCommInterface.ANT:
                    this.chkInterfaceANT.Checked = true;
                    break;

                case enumCommInterface.BlueTooth:
                    this.chkInterfaceBluetooth.Checked = true;
                    break;

                case enumCommInterface.File:
                    this.chkInterfaceFILE.Checked = true;
                    break;

                case enumCommInterface.TCPIP:
                    this.chkInterfaceTcpIp.Checked = true;
                    break;

                // Covers USB and any other enum value.
                default:
                    this.chkInterfaceUSB.Checked = true;
                   break;
            }

            return true;
        }

        /// <summary>
        /// Returns true on every call, so Next always advances.
        /// </summary>
        private bool SaveSettingIntoSelectedObject()
        {
            return true;
        }

       
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            this.CallPrevStep();
        }

        private void btnNext_Click(object sender, System.EventArgs e)
        {
            if (this.SaveSettingIntoSelectedObject())
                this.CallNextStep();
        }

        /// <summary>
        /// Asks for confirmation with Yes/No buttons. Only Yes ends the wizard; any other result
        /// leaves the page open.
        /// </summary>
        private void btnExit_Click(object sender, System.EventArgs e)
        {
            RENVEVIADialog dbClose = new RENVEVIADialog();
            dbClose.ShowInTaskbar = false;
            dbClose.DialogTitle = DataImportUIResource.Closing;
            dbClose.DialogText = DataImportUIResource.ReallyClose;
            dbClose.DialogHelpText = DataImportUIResource.ClosingHelpText;
            dbClose.DialogButtonsFormat = (RENVEVIADialogButton.No | RENVEVIADialogButton.Yes);

            if (dbClose.ShowDialog() == DialogResult.Yes)
                this.CallEnd();
        }
             

        /// <summary>
        /// Wired to chkPolar.CheckedChanged in InitializeComponent. Each source handler follows the
        /// same order: build the object first, then configure the interface controls from it.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject = new DataImport.Polar.Polar();
            this.SetCommunicationInterface();

            // LastImportDeviceForRoute codes: Polar 0, Suunto 1, Garmin 2, TalroDor 3,
            // TrainingPeaks 6, ANT 7, GPX 8, KML 9. They are stored in settings, so renumbering
            // changes how saved values read back.
            ProgramSettings.Default.LastImportDeviceForRoute = 0;
        }

        /// <summary>
        /// Suunto source, code 1.
        /// </summary>
        private void chkSuunto_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject = new DataImport.Suunto.Suunto();
            this.SetCommunicationInterface();

            ProgramSettings.Default.LastImportDeviceForRoute = 1;
        }

        /// <summary>
        /// TalroDor source, code 3.
        /// </summary>
        private void chkTalroDor_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject = new DataImport.TalroDor.TalroDor();
            this.SetCommunicationInterface();

            ProgramSettings.Default.LastImportDeviceForRoute = 3;
        }

        /// <summary>
        /// Garmin source, code 2.
        /// </summary>
        private void chkGarmin_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject = new DataImport.Garmin.Garmin();
            this.SetCommunicationInterface();

            ProgramSettings.Default.LastImportDeviceForRoute = 2;
        }

        /// <summary>
        /// Records code 6 only. selectedImportObject and the interface controls keep their previous
        /// state.
        /// </summary>
        private void chkTrainingPeaks_CheckedChanged(object sender, System.EventArgs e)
        {
            ProgramSettings.Default.LastImportDeviceForRoute = 6;
        }

        /// <summary>
        /// KML file source, code 9.
        /// </summary>
        private void chkKML_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject = new DataImport.KML.KMLFile();
            this.SetCommunicationInterface();

            ProgramSettings.Default.LastImportDeviceForRoute = 9;
        }

        /// <summary>
        /// GPX file source, code 8.
        /// </summary>
        private void chkGPX_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject = new DataImport.Gpx.GPXFile();
            this.SetCommunicationInterface();

            ProgramSettings.Default.LastImportDeviceForRoute = 8;
        }
        /// <summary>
        /// Records code 7 only, leaving selectedImportObject unchanged.
        /// </summary>
        private void chkANT_CheckedChanged(object sender, System.EventArgs e)
        {
            ProgramSettings.Default.LastImportDeviceForRoute = 7;
        }

        /// <summary>
        /// Wired to lbIPAddress.Click; has an empty body.
        /// </summary>
        private void label2_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Chooses files for the currently selected source. Interface code 6 is recorded even if
        /// the dialog is cancelled.
        /// </summary>
        private void btFileChoose_Click(object sender, System.EventArgs e)
        {
            this.chkInterfaceFILE.Checked = true;
            // Called directly because setting Checked raises no event when the FILE radio was
            // already checked, and comm_interface must still become File.
            this.chkInterfaceFILE_CheckedChanged(null, null);

            // The filter comes from the selected import object, so a source must have been chosen
            // first or this line dereferences null.
            this.openImportDataFile.Filter = this.selectedImportObject.FileFilter;
            if (this.openImportDataFile.ShowDialog() == DialogResult.OK)
            {
                // Earlier files are cleared before the new selection replaces FilePath.
                this.selectedImportObject.ClearFiles();
                selectedImportObject.FilePath = this.openImportDataFile.FileNames;

                // With three files selected, the box shows the resource text rather than a path;
                // with one file it shows that file's full path.
                if(selectedImportObject.FilePath.Length > 1)
                {
                    this.txtFilePath.Text = DataImportUIResource.MoreThanOneFilesForImport;
                }
                else
                {
                    this.txtFilePath.Text = selectedImportObject.FilePath[0];
                }
            }

            ProgramSettings.Default.LastInterfaceForRoute = 6;
        }

        /// <summary>
        /// Interface codes stored in LastInterfaceForRoute are COM 0, USB 1, IrDA 2, ANT 3, TCP/IP
        /// 4, Bluetooth 5 and File 6. Each handler writes the enum value onto the current import
        /// object.
        /// </summary>
        private void chkInterfaceCOM_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject.comm_interface = enumCommInterface.COM;

            ProgramSettings.Default.LastInterfaceForRoute = 0;
        }

        private void chkInterfaceUSB_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject.comm_interface = enumCommInterface.USB;

            ProgramSettings.Default.LastInterfaceForRoute = 1;
        }

        private void chkInterfaceIrDa_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject.comm_interface = enumCommInterface.IrDA;

            ProgramSettings.Default.LastInterfaceForRoute = 2;
        }

        private void chkInterfaceBluetooth_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject.comm_interface = enumCommInterface.BlueTooth;

            ProgramSettings.Default.LastInterfaceForRoute = 5;
        }

        private void chkInterfaceANT_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject.comm_interface = enumCommInterface.ANT;

            ProgramSettings.Default.LastInterfaceForRoute = 3;
        }

        private void chkInterfaceFILE_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject.comm_interface = enumCommInterface.File;

            ProgramSettings.Default.LastInterfaceForRoute = 6;
        }

        private void chkInterfaceTcpIp_CheckedChanged(object sender, System.EventArgs e)
        {
            this.selectedImportObject.comm_interface = enumCommInterface.TCPIP;

            ProgramSettings.Default.LastInterfaceForRoute = 4;
        }

        /// <summary>
        /// Wired to pictureBox6.Click; has an empty body.
        /// </summary>
        private void pictureBox6_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Picks one file for a general file import, independent of the source and interface
        /// radios. Cancelling the dialog changes nothing.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            this.openImportDataFile.Filter = DataImportUIResource.FileFilter;
            this.openImportDataFile.Title = DataImportUIResource.OpenDialogTitle;
            // The shared dialog keeps Multiselect false afterwards, so btFileChoose_Click then
            // also allows only one file.
            this.openImportDataFile.Multiselect = false;
            if (this.openImportDataFile.ShowDialog() == DialogResult.OK)
            {
                this.txtFileName_new.Text = this.openImportDataFile.FileNames[0];

                // Replaces whatever the source radios built. The interface controls and the radio
                // selections are not updated to match.
                this.selectedImportObject = new DataImport.GeneralFileImport.GeneralFileImport();

                this.selectedImportObject.FilePath = this.openImportDataFile.FileNames;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on an explicit dispose, then lets the base panel
            // release its own.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls, places them in pnlContent, pnlDown and the two group boxes, and
        /// applies the localized layout from resources. It also wires every click and
        /// CheckedChanged handler above, so a handler not subscribed here never runs from the UI.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(pnlDeviceSelect));
            this.btnExit = new Button();
            this.btnNext = new Button();
            this.lbHelp = new Label();
            this.grpDeviceBrand = new GroupBox();
            this.pictureBox6 = new PictureBox();
            this.pictureBox7 = new PictureBox();
            this.pictureBox3 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.pictureBox4 = new PictureBox();
            this.chkANT = new RadioButton();
            this.chkKML = new RadioButton();
            this.chkGPX = new RadioButton();
            this.chkTrainingPeaks = new RadioButton();
            this.chkGarmin = new RadioButton();
            this.chkTalroDor = new RadioButton();
            this.chkSuunto = new RadioButton();
            this.chkPolar = new RadioButton();
            this.groupBox1 = new GroupBox();
            this.lbInterfaceFileDescr = new Label();
            this.label4 = new Label();
            this.lbIPAddress = new Label();
            this.txtIpAddress = new MaskedTextBox();
            this.chkInterfaceTcpIp = new RadioButton();
            this.lbChoosePort = new Label();
            this.cmbCOMPort = new ComboBox();
            this.btFileChoose = new Button();
            this.txtFilePath = new TextBox();
            this.chkInterfaceFILE = new RadioButton();
            this.chkInterfaceANT = new RadioButton();
            this.chkInterfaceBluetooth = new RadioButton();
            this.chkInterfaceIrDa = new RadioButton();
            this.chkInterfaceUSB = new RadioButton();
            this.chkInterfaceCOM = new RadioButton();
            this.checkBox1 = new CheckBox();
            this.openImportDataFile = new OpenFileDialog();
            this.txtFileName_new = new TextBox();
            this.button1 = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.pnlBody.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.pnlDown.SuspendLayout();
            this.grpDeviceBrand.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            resources.ApplyResources(this.pnlBody, "pnlBody");
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.grpDeviceBrand);
            this.pnlContent.Controls.Add(this.label2);
            this.pnlContent.Controls.Add(this.label1);
            this.pnlContent.Controls.Add(this.button1);
            this.pnlContent.Controls.Add(this.txtFileName_new);
            this.pnlContent.Controls.Add(this.checkBox1);
            this.pnlContent.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.pnlContent, "pnlContent");
            // 
            // pnlWizzardNavigation
            // 
            resources.ApplyResources(this.pnlWizzardNavigation, "pnlWizzardNavigation");
            // 
            // pnlDown
            // 
            this.pnlDown.Controls.Add(this.lbHelp);
            this.pnlDown.Controls.Add(this.btnExit);
            this.pnlDown.Controls.Add(this.btnNext);
            this.pnlDown.Controls.SetChildIndex(this.imgHelp, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnNext, 0);
            this.pnlDown.Controls.SetChildIndex(this.btnExit, 0);
            this.pnlDown.Controls.SetChildIndex(this.lbHelp, 0);
            // 
            // imgHelp
            // 
            resources.ApplyResources(this.imgHelp, "imgHelp");
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.BackColor = Color.WhiteSmoke;
            this.btnExit.ForeColor = Color.Black;
            this.btnExit.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnExit.Name = "btnExit";
            this.btnExit.UseVisualStyleBackColor = false;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnNext
            // 
            resources.ApplyResources(this.btnNext, "btnNext");
            this.btnNext.BackColor = Color.WhiteSmoke;
            this.btnNext.ForeColor = Color.Black;
            this.btnNext.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.btnNext.Name = "btnNext";
            this.btnNext.UseVisualStyleBackColor = false;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // lbHelp
            // 
            this.lbHelp.ForeColor = Color.White;
            this.lbHelp.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.lbHelp, "lbHelp");
            this.lbHelp.Name = "lbHelp";
            // 
            // grpDeviceBrand
            // 
            this.grpDeviceBrand.Controls.Add(this.pictureBox6);
            this.grpDeviceBrand.Controls.Add(this.pictureBox7);
            this.grpDeviceBrand.Controls.Add(this.pictureBox3);
            this.grpDeviceBrand.Controls.Add(this.pictureBox2);
            this.grpDeviceBrand.Controls.Add(this.pictureBox1);
            this.grpDeviceBrand.Controls.Add(this.pictureBox4);
            this.grpDeviceBrand.Controls.Add(this.chkANT);
            this.grpDeviceBrand.Controls.Add(this.chkKML);
            this.grpDeviceBrand.Controls.Add(this.chkGPX);
            this.grpDeviceBrand.Controls.Add(this.chkTrainingPeaks);
            this.grpDeviceBrand.Controls.Add(this.chkGarmin);
            this.grpDeviceBrand.Controls.Add(this.chkTalroDor);
            this.grpDeviceBrand.Controls.Add(this.chkSuunto);
            this.grpDeviceBrand.Controls.Add(this.chkPolar);
            resources.ApplyResources(this.grpDeviceBrand, "grpDeviceBrand");
            this.grpDeviceBrand.ForeColor = Color.Gold;
            this.grpDeviceBrand.Name = "grpDeviceBrand";
            this.grpDeviceBrand.TabStop = false;
            // 
            // pictureBox6
            // 
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            this.pictureBox6.Click += new System.EventHandler(this.pictureBox6_Click);
            // 
            // pictureBox7
            // 
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // chkANT
            // 
            resources.ApplyResources(this.chkANT, "chkANT");
            this.chkANT.ForeColor = SystemColors.HighlightText;
            this.chkANT.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.chkANT.Name = "chkANT";
            this.chkANT.TabStop = true;
            this.chkANT.UseVisualStyleBackColor = true;
            this.chkANT.CheckedChanged += new System.EventHandler(this.chkANT_CheckedChanged);
            // 
            // chkKML
            // 
            resources.ApplyResources(this.chkKML, "chkKML");
            this.chkKML.ForeColor = SystemColors.HighlightText;
            this.chkKML.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.chkKML.Name = "chkKML";
            this.chkKML.TabStop = true;
            this.chkKML.UseVisualStyleBackColor = true;
            this.chkKML.CheckedChanged += new System.EventHandler(this.chkKML_CheckedChanged);
            // 
            // chkGPX
            // 
            resources.ApplyResources(this.chkGPX, "chkGPX");
            this.chkGPX.ForeColor = SystemColors.HighlightText;
            this.chkGPX.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.chkGPX.Name = "chkGPX";
            this.chkGPX.TabStop = true;
            this.chkGPX.UseVisualStyleBackColor = true;
            this.chkGPX.CheckedChanged += new System.EventHandler(this.chkGPX_CheckedChanged);
            // 
            // chkTrainingPeaks
            // 
            resources.ApplyResources(this.chkTrainingPeaks, "chkTrainingPeaks");
            this.chkTrainingPeaks.ForeColor = SystemColors.HighlightText;
            this.chkTrainingPeaks.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.chkTrainingPeaks.Name = "chkTrainingPeaks";
            this.chkTrainingPeaks.TabStop = true;
            this.chkTrainingPeaks.UseVisualStyleBackColor = true;
            this.chkTrainingPeaks.CheckedChanged += new System.EventHandler(this.chkTrainingPeaks_CheckedChanged);
            // 
            // chkGarmin
            // 
            resources.ApplyResources(this.chkGarmin, "chkGarmin");
            this.chkGarmin.ForeColor = SystemColors.HighlightText;
            this.chkGarmin.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.chkGarmin.Name = "chkGarmin";
            this.chkGarmin.TabStop = true;
            this.chkGarmin.UseVisualStyleBackColor = true;
            this.chkGarmin.CheckedChanged += new System.EventHandler(this.chkGarmin_CheckedChanged);
            // 
            // chkTalroDor
            // 
            resources.ApplyResources(this.chkTalroDor, "chkTalroDor");
            this.chkTalroDor.ForeColor = SystemColors.HighlightText;
            this.chkTalroDor.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.chkTalroDor.Name = "chkTalroDor";
            this.chkTalroDor.TabStop = true;
            this.chkTalroDor.UseVisualStyleBackColor = true;
            this.chkTalroDor.CheckedChanged += new System.EventHandler(this.chkTalroDor_CheckedChanged);
            // 
            // chkSuunto
            // 
            resources.ApplyResources(this.chkSuunto, "chkSuunto");
            this.chkSuunto.ForeColor = SystemColors.HighlightText;
            this.chkSuunto.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.chkSuunto.Name = "chkSuunto";
            this.chkSuunto.TabStop = true;
            this.chkSuunto.UseVisualStyleBackColor = true;
            this.chkSuunto.CheckedChanged += new System.EventHandler(this.chkSuunto_CheckedChanged);
            // 
            // chkPolar
            // 
            resources.ApplyResources(this.chkPolar, "chkPolar");
            this.chkPolar.ForeColor = SystemColors.HighlightText;
            this.chkPolar.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.chkPolar.Name = "chkPolar";
            this.chkPolar.TabStop = true;
            this.chkPolar.UseVisualStyleBackColor = true;
            this.chkPolar.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbInterfaceFileDescr);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lbIPAddress);
            this.groupBox1.Controls.Add(this.txtIpAddress);
            this.groupBox1.Controls.Add(this.chkInterfaceTcpIp);
            this.groupBox1.Controls.Add(this.lbChoosePort);
            this.groupBox1.Controls.Add(this.cmbCOMPort);
            this.groupBox1.Controls.Add(this.btFileChoose);
            this.groupBox1.Controls.Add(this.txtFilePath);
            this.groupBox1.Controls.Add(this.chkInterfaceFILE);
            this.groupBox1.Controls.Add(this.chkInterfaceANT);
            this.groupBox1.Controls.Add(this.chkInterfaceBluetooth);
            this.groupBox1.Controls.Add(this.chkInterfaceIrDa);
            this.groupBox1.Controls.Add(this.chkInterfaceUSB);
            this.groupBox1.Controls.Add(this.chkInterfaceCOM);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.ForeColor = Color.Gold;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lbInterfaceFileDescr
            // 
            this.lbInterfaceFileDescr.ForeColor = Color.White;
            this.lbInterfaceFileDescr.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.lbInterfaceFileDescr, "lbInterfaceFileDescr");
            this.lbInterfaceFileDescr.Name = "lbInterfaceFileDescr";
            // 
            // label4
            // 
            this.label4.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lbIPAddress
            // 
            this.lbIPAddress.ForeColor = Color.White;
            this.lbIPAddress.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.lbIPAddress, "lbIPAddress");
            this.lbIPAddress.Name = "lbIPAddress";
            this.lbIPAddress.Click += new System.EventHandler(this.label2_Click);
            // 
            // txtIpAddress
            // 
            this.txtIpAddress.BackColor = Color.White;
            this.txtIpAddress.ForeColor = Color.Black;
            this.txtIpAddress.Mask = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.txtIpAddress, "txtIpAddress");
            this.txtIpAddress.Name = "txtIpAddress";
            // 
            // chkInterfaceTcpIp
            // 
            this.chkInterfaceTcpIp.ForeColor = Color.White;
            this.chkInterfaceTcpIp.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.chkInterfaceTcpIp, "chkInterfaceTcpIp");
            this.chkInterfaceTcpIp.Name = "chkInterfaceTcpIp";
            this.chkInterfaceTcpIp.TabStop = true;
            this.chkInterfaceTcpIp.UseVisualStyleBackColor = true;
            this.chkInterfaceTcpIp.CheckedChanged += new System.EventHandler(this.chkInterfaceTcpIp_CheckedChanged);
            // 
            // lbChoosePort
            // 
            this.lbChoosePort.ForeColor = Color.White;
            this.lbChoosePort.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.lbChoosePort, "lbChoosePort");
            this.lbChoosePort.Name = "lbChoosePort";
            // 
            // cmbCOMPort
            // 
            this.cmbCOMPort.BackColor = Color.White;
            this.cmbCOMPort.ForeColor = Color.Black;
            this.cmbCOMPort.FormattingEnabled = true;
            resources.ApplyResources(this.cmbCOMPort, "cmbCOMPort");
            this.cmbCOMPort.Name = "cmbCOMPort";
            // 
            // btFileChoose
            // 
            this.btFileChoose.BackColor = Color.WhiteSmoke;
            this.btFileChoose.ForeColor = Color.Black;
            this.btFileChoose.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.btFileChoose, "btFileChoose");
            this.btFileChoose.Name = "btFileChoose";
            this.btFileChoose.UseVisualStyleBackColor = false;
            this.btFileChoose.Click += new System.EventHandler(this.btFileChoose_Click);
            // 
            // txtFilePath
            // 
            this.txtFilePath.BackColor = Color.White;
            this.txtFilePath.ForeColor = Color.Black;
            resources.ApplyResources(this.txtFilePath, "txtFilePath");
            this.txtFilePath.Name = "txtFilePath";
            // 
            // chkInterfaceFILE
            // 
            this.chkInterfaceFILE.ForeColor = Color.White;
            this.chkInterfaceFILE.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.chkInterfaceFILE, "chkInterfaceFILE");
            this.chkInterfaceFILE.Name = "chkInterfaceFILE";
            this.chkInterfaceFILE.TabStop = true;
            this.chkInterfaceFILE.UseVisualStyleBackColor = true;
            this.chkInterfaceFILE.CheckedChanged += new System.EventHandler(this.chkInterfaceFILE_CheckedChanged);
            // 
            // chkInterfaceANT
            // 
            this.chkInterfaceANT.ForeColor = Color.White;
            this.chkInterfaceANT.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.chkInterfaceANT, "chkInterfaceANT");
            this.chkInterfaceANT.Name = "chkInterfaceANT";
            this.chkInterfaceANT.TabStop = true;
            this.chkInterfaceANT.UseVisualStyleBackColor = true;
            this.chkInterfaceANT.CheckedChanged += new System.EventHandler(this.chkInterfaceANT_CheckedChanged);
            // 
            // chkInterfaceBluetooth
            // 
            this.chkInterfaceBluetooth.ForeColor = Color.White;
            this.chkInterfaceBluetooth.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.chkInterfaceBluetooth, "chkInterfaceBluetooth");
            this.chkInterfaceBluetooth.Name = "chkInterfaceBluetooth";
            this.chkInterfaceBluetooth.TabStop = true;
            this.chkInterfaceBluetooth.UseVisualStyleBackColor = true;
            this.chkInterfaceBluetooth.CheckedChanged += new System.EventHandler(this.chkInterfaceBluetooth_CheckedChanged);
            // 
            // chkInterfaceIrDa
            // 
            this.chkInterfaceIrDa.ForeColor = Color.White;
            this.chkInterfaceIrDa.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.chkInterfaceIrDa, "chkInterfaceIrDa");
            this.chkInterfaceIrDa.Name = "chkInterfaceIrDa";
            this.chkInterfaceIrDa.TabStop = true;
            this.chkInterfaceIrDa.UseVisualStyleBackColor = true;
            this.chkInterfaceIrDa.CheckedChanged += new System.EventHandler(this.chkInterfaceIrDa_CheckedChanged);
            // 
            // chkInterfaceUSB
            // 
            this.chkInterfaceUSB.ForeColor = Color.White;
            this.chkInterfaceUSB.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.chkInterfaceUSB, "chkInterfaceUSB");
            this.chkInterfaceUSB.Name = "chkInterfaceUSB";
            this.chkInterfaceUSB.TabStop = true;
            this.chkInterfaceUSB.UseVisualStyleBackColor = true;
            this.chkInterfaceUSB.CheckedChanged += new System.EventHandler(this.chkInterfaceUSB_CheckedChanged);
            // 
            // chkInterfaceCOM
            // 
            this.chkInterfaceCOM.ForeColor = Color.White;
            this.chkInterfaceCOM.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.chkInterfaceCOM, "chkInterfaceCOM");
            this.chkInterfaceCOM.Name = "chkInterfaceCOM";
            this.chkInterfaceCOM.TabStop = true;
            this.chkInterfaceCOM.UseVisualStyleBackColor = true;
            this.chkInterfaceCOM.CheckedChanged += new System.EventHandler(this.chkInterfaceCOM_CheckedChanged);
            // 
            // checkBox1
            // 
            this.checkBox1.ForeColor = Color.White;
            this.checkBox1.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // openImportDataFile
            // 
            this.openImportDataFile.Multiselect = true;
            resources.ApplyResources(this.openImportDataFile, "openImportDataFile");
            // 
            // txtFileName_new
            // 
            resources.ApplyResources(this.txtFileName_new, "txtFileName_new");
            this.txtFileName_new.BackColor = Color.White;
            this.txtFileName_new.ForeColor = Color.Black;
            this.txtFileName_new.Name = "txtFileName_new";
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = Color.WhiteSmoke;
            this.button1.ForeColor = Color.Black;
            this.button1.ImageKey = Resource.NoDeviceSelectedHelpText;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.ForeColor = Color.White;
            this.label1.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            this.label2.ForeColor = Color.White;
            this.label2.ImageKey = Resource.NoDeviceSelectedHelpText;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pnlDeviceSelect
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "pnlDeviceSelect";
            this.pnlBody.ResumeLayout(false);
            this.pnlContent.ResumeLayout(false);
            this.pnlContent.PerformLayout();
            this.pnlDown.ResumeLayout(false);
            this.grpDeviceBrand.ResumeLayout(false);
            this.grpDeviceBrand.PerformLayout();
            ((ISupportInitialize)(this.pictureBox6)).EndInit();
            ((ISupportInitialize)(this.pictureBox7)).EndInit();
            ((ISupportInitialize)(this.pictureBox3)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox4)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
