/*
 * Connects the note-map ribbon buttons to export, import and configuration storage of the drawn
 * note graphics. Export and configuration save both turn the note overlay's non-measure graphics
 * into a JSON list of NoteModel entries, each holding a description, a type, geometry JSON and
 * symbol JSON. Import and configuration load read such a list back and rebuild the graphics in the
 * same overlay. InicializeControls must run before the buttons do anything, because it is what
 * assigns their commands. Loaded graphics take their ids from the counter shared on
 * NoteMapViewModel, so they continue its numbering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Editing;
using Microsoft.Win32;
using Newtonsoft.Json;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;
using WELNEVEL.Commons.Utils.WPF;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.PluginInterfaces;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.NoteMapPlugin.Model;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.GisCore.WindowComponents;
using WELNEVEL.NoteMapPlugin.MenuItems.NoteMapTab.ExportImport;

namespace WELNEVEL.NoteMapPlugin;

public class ExportImportViewModel
{
    private readonly MapVisualizer _mapVisualizer;
    private readonly IMapPlugin _mapWindow;
    /// <summary>
    /// Holds the GraphicsId counter that loaded graphics draw from; its selection is cleared after
    /// every export or import attempt.
    /// </summary>
    private readonly NoteMapViewModel _noteMapViewModel;
    /// <summary>
    /// Supplies the notification target for errors and stores the saved JSON graphics used by
    /// SaveToConf and LoadFromConf.
    /// </summary>
    private readonly NoteMapPluginProperties _properties;
    /// <summary>
    /// May be null; the error handlers then fall back to a modal error message box.
    /// </summary>
    private readonly INotificationManager _notificationManager;

    public ExportImportViewModel(MapVisualizer mapVisualizer,
        IMapPlugin mapWindow,
        NoteMapViewModel noteMapViewModel,
        NoteMapPluginProperties properties,
        INotificationManager notificationManager)
    {
        _mapVisualizer = mapVisualizer;
        _mapWindow = mapWindow;
        _noteMapViewModel = noteMapViewModel;
        _properties = properties;
        _notificationManager = notificationManager;
    }

    /// <summary>
    /// Looks up the export, import and save-to-configuration menu controls and attaches commands to
    /// them; a control that is not found, or is not of the expected type, is left untouched.
    /// </summary>
    public void InicializeControls(IControlManager controlManager)
    {
        var exportNoteDropDownButton =
            controlManager.GetMenuControl(typeof(ExportNoteDropDownButton)) as ExportNoteDropDownButton;
        if (exportNoteDropDownButton?.ExportToWelnevelFormat != null)
        {
            // This command can execute only while the note overlay holds at least one graphic.
            exportNoteDropDownButton.ExportToWelnevelFormat.Command = new RelayCommand(
                _ =>
                {
                    // Any exception thrown during export is caught and reported to the user, and
                    // the selection is cleared afterwards in both cases.
                    try
                    {
                        ExportWelnevel();
                    }
                    catch
                    {
                        if (_notificationManager == null)
                            RadWindowHelper.ShowErrorMB("Kreslení", "Nakreslené grafiky nebyly exporovány.");
                        else
                            _notificationManager.AddNotification("Kreslení",
                                "Nakreslené grafiky nebyly exporovány.",
                                NotificationTypeEnum.Error,
                                _properties.NoteMapNotification);
                    }

                    _noteMapViewModel.ClearSelection();
                }, _ => _mapVisualizer.NoteGraphicsOverlay.Graphics.Count > 0);
        }

        if (controlManager.GetMenuControl(typeof(ImportNoteRibbonButton)) is ImportNoteRibbonButton importNoteRibbonButton &&
            importNoteRibbonButton.Control as RadRibbonButton is { } importNoteButton)
        {
            importNoteButton.Command = new RelayCommand(
                _ =>
                {
                    try
                    {
                        ImportNote();
                    }
                    catch
                    {
                        if (_notificationManager == null)
                            RadWindowHelper.ShowErrorMB("Kreslení", "Nakreslené grafiky nebyly importovány.");
                        else
                            _notificationManager.AddNotification("Kreslení",
                                "Nakreslené grafiky nebyly importovány.",
                                NotificationTypeEnum.Error,
                                _properties.NoteMapNotification);
                    }

                    _noteMapViewModel.ClearSelection();
                });
        }

        // The save-to-configuration button gets its command in every application type but is shown
        // only when the application runs as Standalone.
        if (controlManager.GetMenuControl(typeof(SaveNoteToConfRibbonButton))?.Control is RadRibbonButton { } saveNoteToConfRibbonButton)
        {
            saveNoteToConfRibbonButton.Command = new RelayCommand(_ => SaveToConf());
            saveNoteToConfRibbonButton.Visibility = controlManager.ApplicationType == ApplicationType.Standalone
                ? Visibility.Visible
                : Visibility.Collapsed;
        }
    }

    /// <summary>
    ///     Saves graphics into *.inm file.
    /// </summary>
    public void ExportWelnevel()
    {
        var saveFileDialog = new SaveFileDialog { DefaultExt = "inm", Filter = "Grafický soubor (*.inm)|*.inm|All files (*.*)|*.*", FileName = "grafika.inm" };

        // A cancelled dialog or an empty file name leaves the file system untouched.
        if (saveFileDialog.ShowDialog() != true || string.IsNullOrEmpty(saveFileDialog.FileName))
        {
            return;
        }

        // save text to file
        var saveText = GetJsonSelectedGraphics();
        using StreamWriter outputFile = new(saveFileDialog.FileName, false);
        // An existing file is overwritten rather than appended to, and the JSON is written as one
        // line followed by a line break.
        outputFile.WriteLine(saveText);
    }

    /// <summary>
    ///     Loads graphic from file.
    /// </summary>
    public void ImportWelnevel(string? fileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            return;
        }

        // The reader detects the encoding from a byte order mark when one is present.
        using (var inFile = new StreamReader(fileName, true))
        {
            var loadText = inFile.ReadToEnd();
            LoadGraphicsFromJson(loadText);
        }

        // Zooms to the extent of the whole overlay, which also covers any graphics the user chose
        // to keep.
        _mapWindow.ZoomToAsync(_mapVisualizer.NoteGraphicsOverlay.Extent);
    }

    public void ImportNote()
    {
        var openFileDialog = new OpenFileDialog() { Filter = "All files (*.*)|*.*|Grafický soubor (*.inm)|*.inm" };
        openFileDialog.ShowDialog();
        // The clear question is asked only when the overlay is not empty and the chosen name ends
        // in exactly inm (case-sensitive). A cancelled dialog leaves FileName empty, so nothing is
        // asked or loaded.
        if (_mapVisualizer.NoteGraphicsOverlay.Graphics.Any()
            && !string.IsNullOrWhiteSpace(openFileDialog.FileName)
            && openFileDialog.FileName.Split('.').LastOrDefault() == "inm"
            && RadWindowHelper.ShowQuestionMB("Chcete vymazat stávající grafiku v mapě?", "Kreslení", null))
        {
            _mapVisualizer.NoteGraphicsOverlay.Graphics.Clear();
        }

        // Only the text after the last dot is compared, so a.b.inm yields inm. A name without a
        // dot yields the whole name, which matches no case.
        var extension = openFileDialog.FileName?.Split('.').LastOrDefault() ?? string.Empty;
        switch (extension)
        {
            case "inm":
                this.ImportWelnevel(openFileDialog.FileName);
                break;
        }
    }

    /// <summary>
    /// Stores the same JSON that file export writes in the plugin properties, so that LoadFromConf
    /// can read it back.
    /// </summary>
    private void SaveToConf() => _properties.SavedJsonGraphics = GetJsonSelectedGraphics();

    /// <summary>
    /// Unlike file import, this does not ask first: it removes all measures and graphics and then
    /// loads the saved JSON.
    /// </summary>
    public void LoadFromConf()
    {
        _mapVisualizer.RemoveAllMeasures();
        _mapVisualizer.RemoveAllGraphics();
        LoadGraphicsFromJson(_properties.SavedJsonGraphics);
    }

    /// <summary>
    /// Graphics whose type attribute is measure are left out. Every other graphic in the note
    /// overlay is converted to a NoteModel, and the resulting list is serialized as a JSON array.
    /// </summary>
    private string GetJsonSelectedGraphics() =>
        JsonConvert.SerializeObject(
            _mapVisualizer.NoteGraphicsOverlay.Graphics
                .Where(graphic => (string)graphic.Attributes["type"] != "measure")
                .ToList()
                .Select(GetNoteModel)
                .ToList()
            );

    /// <summary>
    /// A missing description or type attribute becomes an empty string. Geometry and symbol are
    /// kept inside the model as their own ArcGIS JSON strings.
    /// </summary>
    private NoteModel GetNoteModel(Graphic graphic) => new ()
        {
            Description = graphic.Attributes.ContainsKey("description") ? graphic.Attributes["description"].ToString() : string.Empty,
            Type = graphic.Attributes.ContainsKey("type") ? graphic.Attributes["type"].ToString() : string.Empty,
            Geometry = graphic.Geometry.ToJson(),
            Symbol = graphic.Symbol.ToJson()
        };

    private void LoadGraphicsFromJson(string json)
    {
        // A null string loads nothing and leaves the overlay as it is.
        if (json == null)
        {
            return;
        }

        // JSON text that deserializes to no list, such as the literal null, is ignored in the same
        // way.
        if (JsonConvert.DeserializeObject<List<NoteModel>>(json) is not { } loadedList)
        {
            return;
        }

        foreach (var loadedModel in loadedList)
        {
            Graphic graphic = new Graphic();
            // The shared counter is incremented before each use. For example, with GraphicsId at
            // 5, two loaded entries get ids 6 and 7, and the counter ends at 7.
            _noteMapViewModel.GraphicsId++;
            graphic.Attributes.Add("id", _noteMapViewModel.GraphicsId);
            graphic.Attributes.Add("description", loadedModel.Description);
            graphic.Attributes.Add("type", loadedModel.Type);
            // The selection state is not stored in the JSON, so every loaded graphic starts
            // unselected.
            graphic.Attributes.Add("isSelected", false);
            graphic.Geometry = Geometry.FromJson(loadedModel.Geometry);
            graphic.Symbol = Symbol.FromJson(loadedModel.Symbol);
            _mapVisualizer.NoteGraphicsOverlay.Graphics.Add(graphic);
        }
    }
}
