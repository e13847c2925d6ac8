/*
 * Dialog that exports the current map view to a PDF file. The constructor captures the map's
 * center, scale and predefined scales. OK runs ExportAsync, which turns the checked layer groups
 * into a combined flag value. It then asks the plugin for a rendered image at the chosen paper
 * size, scale and composition. Finally it writes the image as a single PDF page and opens the
 * file. Errors re-enable the controls and are shown in a message box.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationInterfaces;
using Microsoft.Win32;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using Telerik.Windows.Documents.Fixed.FormatProviders.Pdf;
using Telerik.Windows.Documents.Fixed.Model.Editing;
using Telerik.Windows.Documents.Fixed.Model.Extensions;
using static Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.PdfFormatProvider;
using RadWindow = Telerik.Windows.Controls.RadWindow;
using Size = System.Windows.Size;
using Point = GisPublicContracts.IntegrationDTOs.GeometryDTO.Point;

namespace WELNEVEL.OrGISPlugin.Windows;
public partial class ExportCompositionWindow : RadWindow
{
    private const int A4Width = 793;
    private const int A4Height = 1122;
    private const int A3Width = 1123;
    private const int A3Height = 1587;
    private const int A2Width = 1587;
    private const int A2Height = 2245;
    private const int DefaultDpi = 96;

    private readonly Point _mapCenter;
    private readonly OrGISPlugin _orGisPlugin;

    public int SelectedPaperFormat { get; set; }
    public int SelectedComposition { get; set; }
    public List<int> Scales { get; private set; }
    public int SelectedScale { get; set; }
    public string Title { get; set; }
    public bool ObjectsSelected { get; set; }
    public bool JPOSelected { get; set; }
    public bool NotesSelected { get; set; }
    public bool OSOSSelected { get; set; }

    public ExportCompositionWindow(IMapPlugin mapPlugin, OrGISPlugin orGisPlugin)
    {
        _orGisPlugin = orGisPlugin;
        SelectedPaperFormat = 0;
        SelectedComposition = 1;
        ObjectsSelected = true;
        JPOSelected = true;
        NotesSelected = true;
        OSOSSelected = true;
        Scales = mapPlugin.PredefinedMapScales;
        // The scale is truncated to an integer, so a scale of 5000.7 becomes 5000.
        SelectedScale = (int) mapPlugin.GetScale();
        var center = mapPlugin.GetExtent().GetCenter();
        // The center is taken once here; later panning of the map does not change what is
        // exported.
        _mapCenter = new Point { X = (float)center.X, Y= (float)center.Y };
        InitializeComponent();
        DataContext = this;

        CancelButton.Command = new RelayCommand((p) => { Close(); });
        OkButton.Command = new RelayCommand(async (p) =>
        {
            try
            {
                await ExportAsync();
            }
            catch (System.Exception ex)
            {
                // ExportAsync disables the controls and shows the busy indicator first, so a
                // failure has to undo both here or the window stays locked.
                BusyIndicator.IsBusy = false;
                ControlsGrid.IsEnabled = true;
                MessageBox.Show(ex.Message);
            }
        });
    }

    /// <summary>
    /// Even indices 0, 2 and 4 return the portrait height of A4, A3 and A2. Odd indices 1, 3 and 5
    /// return the matching width constant, which gives landscape. Any other index returns 0.
    /// </summary>
    private int GetPaperHeight()
    {
        switch (SelectedPaperFormat)
        {
            case 0:
                return A4Height;
            case 2:
                return A3Height;
            case 4:
                return A2Height;
            case 1:
                return A4Width;
            case 3:
                return A3Width;
            case 5:
                return A2Width;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Index 0 gives 793 and index 1 gives 1122, so A4 landscape is 1122 wide by 793 high; unknown
    /// indices give 0.
    /// </summary>
    private int GetPaperWidth()
    {
        switch (SelectedPaperFormat)
        {
            case 0:
                return A4Width;
            case 2:
                return A3Width;
            case 4:
                return A2Width;
            case 1:
                return A4Height;
            case 3:
                return A2Width;
            case 5:
                return A2Height;
            default:
                return 0;
        }
    }

    private async Task ExportAsync()
    {
        ControlsGrid.IsEnabled = false;
        BusyIndicator.IsBusy = true;
        // Each checked group is either assigned or OR-ed into the flags. With Objects and Notes
        // checked, the result is BaseLayers | Message. If nothing is checked, export stays null
        // and GetValueOrDefault passes the enum's zero value.
        IntegrationExportMapLayers? export = null;
        if(ObjectsSelected)
        {
            export = IntegrationExportMapLayers.BaseLayers;
        }

        if(JPOSelected)
        {
            if(!export.HasValue)
            {
                export = IntegrationExportMapLayers.JPO;
            }
            else
            {
                export |= IntegrationExportMapLayers.JPO;
            }
        }

        if(NotesSelected)
        {
            if(!export.HasValue)
            {
                export = IntegrationExportMapLayers.Message;
            }
            else
            {
                export |= IntegrationExportMapLayers.Message;
            }
        }

        if(OSOSSelected)
        {
            if(!export.HasValue)
            {
                export = IntegrationExportMapLayers.OSOS;
            }
            else
            {
                export |= IntegrationExportMapLayers.OSOS;
            }
        }

        var source =await _orGisPlugin.ExportMapAsync(GetPaperWidth(), GetPaperHeight(), DefaultDpi, _mapCenter, SelectedScale,Title, SelectedComposition, export.GetValueOrDefault());
        var sfd = new SaveFileDialog
        {
            FileName = "file",
            DefaultExt = "pdf",
            Filter = "pdf files (*.pdf)|*.pdf|All files (*.*)|*.*",
        };
        var result = sfd.ShowDialog();
        if (result == true)
        {
            var doc = new Telerik.Windows.Documents.Fixed.Model.RadFixedDocument();
            var page = doc.Pages.AddPage();
            // The page takes the image's own pixel size, so the PDF page matches the rendered map
            // exactly.
            page.Size = new Size(source.Width, source.Height);
            var editor = new FixedContentEditor(page);
            editor.DrawImage(source.ToImageSource());

            var provider = new PdfFormatProvider();
            using (var stream = File.Create(sfd.FileName))
            {
                provider.Export(doc, stream);
            }

            // Opens the saved PDF with the shell's default handler.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(sfd.FileName) { UseShellExecute = true });
        }
        // The window closes whether or not the user saved the file.
        Close();
    }

    private void CompositionComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The title can be edited only while composition 1, the default, is selected.
        TitleTextBox.IsEnabled = SelectedComposition == 1;
    }
}
