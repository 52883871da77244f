/*
 * Hosts the STATCOM module. It reaches an acquisition factory through .NET remoting, adds the
 * module form, and runs acquisition client threads that push incoming data to that form.
 * StartThreads starts one client. StartThreadsScada starts that client plus two more, each with
 * its own initializer, and all three share UpdateData. Each initializer asks the instrument's
 * factory for a data provider bound to module9063Index or module9063DualIndex, so the index values
 * in effect when it runs decide the provider. UpdateData first treats a packet as plain data. If
 * that throws, it retries the packet as SCADA data.
 */
namespace RaltaLia.Instruments.LVStatCom
{
    using System;
    using System.Diagnostics;
    using System.Collections;
    using System.Windows.Forms;
    using RaltaLia.Acq;
    using RaltaLia.LVDacEms.LVEmsCommon;

    public class LVStatComModule : LVModule, IInitializable
    {
        #region Member variables
        protected LVStatComModuleForm moduleForm;
        protected IntPtr mParentWindow;

        private IAcqClient acqClient;
        private IAcqClient acqClientScada;
        private IAcqClient acqClientScada2;
        private LVStatComData statComData;
        private LVStatComDataScada statComDataScada;

        /// <summary>
        /// Both indices start at -1 until the setters run and are passed unchanged to
        /// CreateMultiInstance and InitDataReception.
        /// </summary>
        private int module9063Index = -1;
        private int module9063DualIndex = -1;
        #endregion

        #region Constructor
        /// <summary>
        /// Activator.GetObject only builds a remoting proxy to LVDacEmsAcq.rem on the local machine
        /// at the given TCP port; nothing is contacted until the first call on it.
        /// </summary>
        public LVStatComModule(IntPtr hParent, LVStatComSettings settings, int port)
            : base()
        {
            mParentWindow = hParent;
            mAcqFactory = (RaltaLia.AcqInterfaces.IFactory)Activator.GetObject(
                typeof(RaltaLia.AcqInterfaces.IFactory),
                "tcp://localhost:" + port + "/LVDacEmsAcq.rem");

        }
        #endregion

        #region IDisposable Interface

        /// <summary>
        /// Stops every client that exists before base cleanup; the null checks cover a module whose
        /// threads were never started, or only the plain client.
        /// </summary>
        public override void Dispose()
        {
            if (this.acqClient != null)
            {
                ((LVAcqClient)this.acqClient).StopThread();
            }
            if (this.acqClientScada != null)
            {
                ((LVAcqClient)this.acqClientScada).StopThread();
            }
            if (this.acqClientScada2 != null)
            {
                ((LVAcqClient)this.acqClientScada2).StopThread();
            }
            base.Dispose();
        }

        #endregion

        #region IInitializable Interface
        /// <summary>
        /// Adds a new form as a child control and always returns 0.
        /// </summary>
        public virtual int Initialize()
        {
            Controls.Add(new LVStatComModuleForm(mParentWindow));
            return 0;
        }

        public virtual void OnSettingsChanged(object sender, EventArgs args)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fills statComSerialize from settings and the main form's geometry, through the helper's
        /// ref constructor.
        /// </summary>
        public void GetSettings(ref LVStatComSerializable statComSerialize, LVStatComSettings settings)
        {
            new LVStatComHelper(
                ref statComSerialize,settings);
        }

        /// <summary>
        /// Méthode inutilisée
        /// </summary>
        public void SetSettings(LVStatComSerializable statComDeserialize, LVStatComSettings settings)
        {
            new LVStatComHelper(statComDeserialize,settings);
        }
        #endregion

        #region Properties
        public LVStatComSettingsPanel SettingsPanel
        {
            get
            {
                return moduleForm.StatComSettingsPanel;
            }
        }
        #endregion

        #region Virtual methods - LVModule.
        public override void StartInstrument(Type instrument)
        {
            // Empty...
        }
        #endregion

        /// <summary>
        /// One client whose initializer is InitializeData and whose callback is UpdateData, resumed
        /// at once.
        /// </summary>
        public void StartThreads()
        {
            this.acqClient = new LVAcqClient(new InitializeAcq(InitializeData), new UpdateData(UpdateData));
            ((LVAcqClient)this.acqClient).ResumeThread();

        }

        /// <summary>
        /// Expects a prior StartThreads or StartThreadsScada; with acqClient still null the call
        /// throws NullReferenceException.
        /// </summary>
        public void StopThreads()
        {
            ((LVAcqClient)this.acqClient).StopThread();
        }

        /// <summary>
        /// The SCADA clients are stopped only if StartThreadsScada created them.
        /// </summary>
        public void StopThreadsScada()
        {
            ((LVAcqClient)this.acqClient).StopThread();
            // Only acqClientScada is checked, since StartThreadsScada creates both SCADA clients
            // together.
            if (this.acqClientScada != null)
            {
                ((LVAcqClient)this.acqClientScada).StopThread();
                ((LVAcqClient)this.acqClientScada2).StopThread();
            }
        }
        /// <summary>
        /// All three clients share UpdateData, so UpdateData must tell the packet types apart
        /// itself.
        /// </summary>
        public void StartThreadsScada()
        {
            this.acqClient = new LVAcqClient(new InitializeAcq(InitializeData), new UpdateData(UpdateData));
            ((LVAcqClient)this.acqClient).ResumeThread();

            // The two SCADA clients differ only by index: this one uses module9063Index, the next
            // module9063DualIndex.
            this.acqClientScada = new LVAcqClient(new InitializeAcq(InitializeDataScada), new UpdateData(UpdateData));
            ((LVAcqClient)this.acqClientScada).ResumeThread();

            this.acqClientScada2 = new LVAcqClient(new InitializeAcq(InitializeDataScada2), new UpdateData(UpdateData));
            ((LVAcqClient)this.acqClientScada2).ResumeThread();
        }
        public void SetModule9063Index(int index)
        {
            module9063Index = index;
        }

        public void SetModule9063DualIndex(int index)
        {
            module9063DualIndex = index;
        }

         #region Acquisition thread

        /// <summary>
        /// Left empty; provider creation happens in the delegates handed to each LVAcqClient.
        /// </summary>
        protected override void InitializeAcq()
        {
          
        }

        /// <summary>
        /// On doit obligatoirement passer par l'usine pour avoir l'index, qui est déstiné à l'identifiant
        /// du port du gestionnaire de tampon.
        /// </summary>
        protected IAcqDataProvider InitializeData()
        {
            
            // Resolves the running instrument to reach its AcqFactory.
            LVStatCom statCom = (LVStatCom)LVApp.GetApp(typeof(LVStatCom));
            
            LVBasicAcqDataProvider acqDataProvider = null;
            RaltaLia.AcqInterfaces.IFactory acqFactory = statCom.AcqFactory;

            // The provider and its data reception are both keyed by module9063Index, so a
            // different index gives a different provider.
            acqDataProvider = (LVBasicAcqDataProvider)acqFactory.CreateMultiInstance(
                typeof(LVBasicAcqDataProvider), module9063Index, null);
            acqDataProvider.InitDataReception(typeof(LVStatComData), module9063Index, 1);
            return acqDataProvider;
        }

        protected IAcqDataProvider InitializeDataScada()
        {

            LVStatCom statCom = (LVStatCom)LVApp.GetApp(typeof(LVStatCom));

            LVBasicAcqDataProvider acqDataProvider = null;
            RaltaLia.AcqInterfaces.IFactory acqFactory = statCom.AcqFactory;

            acqDataProvider = (LVBasicAcqDataProvider)acqFactory.CreateMultiInstance(
                typeof(LVBasicAcqDataProvider), module9063Index, null);
            // Same index as InitializeData, but expects LVStatComDataScada packets.
            acqDataProvider.InitDataReception(typeof(LVStatComDataScada), module9063Index, 1);
            return acqDataProvider;
        }

        protected IAcqDataProvider InitializeDataScada2()
        {

            LVStatCom statCom = (LVStatCom)LVApp.GetApp(typeof(LVStatCom));

            LVBasicAcqDataProvider acqDataProvider = null;
            RaltaLia.AcqInterfaces.IFactory acqFactory = statCom.AcqFactory;

            acqDataProvider = (LVBasicAcqDataProvider)acqFactory.CreateMultiInstance(
                typeof(LVBasicAcqDataProvider), module9063DualIndex, null);
            // Uses the dual index, so this client reads the second unit's SCADA data.
            acqDataProvider.InitDataReception(typeof(LVStatComDataScada), module9063DualIndex, 1);
            return acqDataProvider;
        }

        protected void UpdateData(LVAcqData[] aData)
        {
           
            // Null or empty batches are dropped; only aData[0] is read.
            if (aData == null || aData.Length == 0)
                return;
            try
            {
                // For a SCADA packet this cast throws InvalidCastException, which moves control to
                // the SCADA path below. Any exception from the form's UpdateData also lands there.
                statComData = (LVStatComData)aData[0];
                ArrayList channels = statComData.GetAllChannels();
                ((LVStatComModuleForm)ModuleForm).UpdateData((float[])channels[0]);
            }
            catch
            {
                try
                {
                    // If this cast or anything after it throws, the error is only traced and the
                    // packet is lost.
                    statComDataScada = (LVStatComDataScada)aData[0];
                    float[] statComDataScadaValues; 

                    LVModule module = LVStatCom.GetApp().Module;
                    LVStatComModuleForm moduleForm = (LVStatComModuleForm)module.ModuleForm;
                    RaltaLia.AcqInterfaces.IFactory acqFactory = module.AcqFactory;
                    // The controller is looked up for each packet through the dual index.
                    IEmsDaiController emsDaiController = (LVDacEms.LVEmsCommon.IEmsDaiController)
                        acqFactory.GetMultiInstanceOf(typeof(IEmsDaiController), module9063DualIndex);
                    // Récupérer la valeur du CTRL_MODE
                    int CtrlLoop = emsDaiController.GetSampleFrequency(0);
                    // Read from the form's current settings, so GetAllData decodes with the mode
                    // in effect now.
                    LVEmsStatCom.CtrlMode ctrlMode = (LVEmsStatCom.CtrlMode)
                        moduleForm.SettingsStatCom["CtrlMode"].Value;

                    // Attention. Il faut envoyer le CtrlMode dans GetAllData.
                    statComDataScadaValues = statComDataScada.GetAllData(module9063DualIndex,ctrlMode);
                    ((LVStatComModuleForm)ModuleForm).UpdateDataScada(statComDataScadaValues);
                }
                catch
                {
                    // Trace.Write adds no newline, so repeated failures run together in the trace
                    // output.
                    Trace.Write("Erreur dans le refresh des données");
                }
            }
        }

        #endregion

        protected override void InitRemotingRelationship(Type[] types, string knownInstrumentName, string channelUri)
        {
            // Empty...
        }

        protected override void OnInstrumentClosing(LVInstrumentEventArgs e)
        {
            // Empty...
        }

        protected override void OnInstrumentLoaded(LVInstrumentEventArgs e)
        {
            // Empty...
        }
    }
}
