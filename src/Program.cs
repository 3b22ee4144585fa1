/*
 * Opens the library screen: Main builds a 480 by 360 window titled from the resource bundle, docks
 * a library control in it, joins that control to the rest and runs the message loop. Join builds
 * the whole object graph around one in-memory store. It hands the same serializer, import rules,
 * palette builder, default-target generator and licence settings to every object that takes them.
 * The tests call Join as well, so they run with this same wiring.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlraLio.ColorEnumerations;
using AlraLio.Help.UI;
using AlraLio.Utility.Cxf;
using AlraLio.Utility.CxF2;
using ATSIICore;
using ATSIICore.ColorLibrary;
using ATSIICore.Data;
using ATSIICore.Library;
using GenericGUI;
using LibraryUI;
using TargetLibrary.Data;

namespace TargetLibrary
{
    /// <summary>
    /// Starts the Target Library screen in a window of its own.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form { Text = ResourceBundleTargetLibrary.GetResourceBundleTargetLibrary().GetString("TargetLibrary.Name"), Size = new Size(480, 360) };
            LibraryUserControl userControl = new LibraryUserControl { Dock = DockStyle.Fill };
            form.Controls.Add(userControl);
            // Join runs before Application.Run, so the control already has its controller when the
            // window first shows.
            Join(userControl, new ShowerWaitDialog(form));
            Application.Run(form);
        }

        /// <summary>
        /// Joins the model, the import logics and the importer over one in-memory store, and the
        /// controller to the control.
        /// </summary>
        internal static void Join(ILibraryUserControl userControl, ShowerWaitDialog shower)
        {
            // The store reaches the model twice, through the factory and directly. The factory
            // returns this same object for any illuminant/observer and density status, so both
            // paths see the same libraries.
            MemoryColorDataSource store = new MemoryColorDataSource();
            TargetsXmlSerializer targetsSerializer = new TargetsXmlSerializer();
            IConfigurationSettings configurationSettings = new UnlicensedConfigurationSettings();
            CxfPaletteBuilder cxfPaletteBuilder = new CxfPaletteBuilder();
            TargetImportLogic targetImportLogic = new TargetImportLogic();
            DefaultTargetGenerator defaultTargetGenerator = new DefaultTargetGenerator();
            // The model is built before the validator and the XML import logic because both take
            // it. D50_2 and STATUS_E match the values given to the MIF and CxF import logics.
            TargetLibraryModel model = new TargetLibraryModel(new ColorDataSourceFactory(store), store, EIllumObs.D50_2, EDensityStatus.STATUS_E,
                targetsSerializer, configurationSettings, cxfPaletteBuilder, targetImportLogic, EApplicationType.ATScan);
            MifAndCxfTargetValidator validator = new MifAndCxfTargetValidator(model, targetImportLogic);
            ILibraryImportLogic[] importLogics =
                {
                    new XmlLibraryImportLogic(targetsSerializer, model, targetImportLogic),
                    new MifLibraryImportLogic(defaultTargetGenerator, validator, EIllumObs.D50_2, EDensityStatus.STATUS_E),
                    new CxfLibraryImportLogic(defaultTargetGenerator, new CxfParser(), cxfPaletteBuilder, validator, EIllumObs.D50_2, EDensityStatus.STATUS_E)
                };
            TargetLibraryImporter importer = new TargetLibraryImporter(importLogics, shower, new TestableApplicationOptions(), configurationSettings);
            // The controller is not kept in a variable, and its last two arguments are null.
            new TargetLibraryController(userControl, model, shower, new HelpEvent(), new UIFactory(), importer, null, null);
        }
    }
}
