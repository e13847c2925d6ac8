/*
 * Draws a colour-graded overlay of administrative boundary areas for one JPO id. The grades come
 * from an Oracle table, filtered by the current State. DrawPplAsync is the entry point: it sets
 * ActiveStatePll, reads rows through GetFromDb, creates or recreates the map image layer through
 * CreateLayer, and waits for the layer to load. SetRenderer then reduces the rows to the lowest
 * grade per area and gives four boundary sublayers a unique-value renderer keyed on objectid,
 * using the colours from GetSymbol. OnImportsSatisfied must run before DrawPplAsync, because it
 * fills _properties, _mapPlugin and _sharedPplViewModel. The class also listens to its own
 * PropertyChanged, so a State change redraws the JPO remembered in _lastIdJpo, and an
 * ActiveStatePll change is forwarded to the shared view model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Symbology;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Telerik.Windows.Controls;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.GisCore;
using WELNEVEL.GisCore.DbHelpers;
using WELNEVEL.GisCore.PluginInterfaces.Map;
using WELNEVEL.GisCore.ScrutorInterfaces;
using WELNEVEL.OrGISPlugin.MenuItems.Ppl.StateGroup;
using WELNEVEL.OrGISPlugin.Model.Ppl;

namespace WELNEVEL.OrGISPlugin.Ppl;

/// <summary>
/// Only the logger and service provider come through the constructor; the remaining dependencies
/// are resolved later in OnImportsSatisfied.
/// </summary>
public class PplViewModel : IPartImportsSatisfiedNotification, INotifyPropertyChanged
{
    private readonly ILogger<PplViewModel> _logger;

    private readonly IServiceProvider _serviceProvider;

    public PplViewModel(ILogger<PplViewModel> logger, IServiceProvider serviceProvider)
    {
        _logger = logger;
        _serviceProvider = serviceProvider;
        // The class subscribes to its own event, so every State or ActiveStatePll assignment,
        // including one written back by a two-way ribbon binding, reaches
        // PplViewModel_PropertyChanged.
        PropertyChanged += PplViewModel_PropertyChanged;
    }

    /// <summary>
    /// Atribut
    /// </summary>
    private const string AttributeId = "objectid";

    /// <summary>
    /// Layer id hranice obce v mapove sluzbe
    /// </summary>
    private const long CObceLayerId = 6;

    /// <summary>
    /// Layer id hranice mestskeho casti v mapove sluzbe
    /// </summary>
    private const long MCastLayerId = 8;

    /// <summary>
    /// Layer id hranice obeci v mapove sluzbe
    /// </summary>
    private const long ObecLayerId = 12;

    /// <summary>
    /// Layer id hranice zsj v mapove sluzbe
    /// </summary>
    private const long ZsjLayerId = 4;

    /// <summary>
    /// Configuration options
    /// </summary>
    private OrGISPluginProperties _properties = null!;

    /// <summary>
    /// Assigned in OnImportsSatisfied; it stays null until then, so CreateLayer must not run
    /// earlier.
    /// </summary>
    private IMapPlugin _mapPlugin = null!;

    /// <summary>
    /// Also resolved in OnImportsSatisfied; it receives a notification whenever ActiveStatePll
    /// changes.
    /// </summary>
    private SharedPplViewModel _sharedPplViewModel = null!;

    /// <summary>
    /// True from the start of DrawPplAsync until ClearDrawPpl, and drives the visibility of the
    /// state ribbon group.
    /// </summary>
    private bool _activeStatePll;

    public bool ActiveStatePll
    {
        get => _activeStatePll;
        set
        {
            _activeStatePll = value;
            // Raised even when the value is unchanged, so the shared view model is notified on
            // every assignment.
            PropertyChanged.Raise(() => ActiveStatePll);
        }
    }

    public PplStavEnum State
    {
        get => _state;
        // Every assignment raises the event, even with the same value, and with a drawn JPO each
        // one queries the database again.
        set
        {
            _state = value;
            PropertyChanged.Raise(() => State);
        }
    }

    /// <summary>
    /// The default state; its integer value becomes the KC_PPL_STAV filter in GetFromDb.
    /// </summary>
    private PplStavEnum _state = PplStavEnum.aktualni;

    /// <summary>
    /// The class itself is one of the subscribers, added in the constructor.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged = null!;

    /// <summary>
    /// Inicializace zavislosti
    /// </summary>
    public void OnImportsSatisfied()
    {
        // GetService returns null for an unregistered service, and the null-forgiving operator
        // does not check it, so a missing registration only shows up when the field is first used.
        _properties = _serviceProvider.GetService<OrGISPluginProperties>()!;
        _mapPlugin = _serviceProvider.GetService<IMapPlugin>()!;
        _sharedPplViewModel = _serviceProvider.GetService<SharedPplViewModel>()!;
    }

    /// <summary>
    /// Layer
    /// </summary>
    private ArcGISMapImageLayer? _pplLayer;

    /// <summary>
    /// Vytvoreni vrstvy
    /// </summary>
    private void CreateLayer()
    {
        // vrstva je allways visible
        // vypinaji se jen sublayers
        _pplLayer = new ArcGISMapImageLayer(new Uri(_properties.NisizsUzemiServiceUrl))
        {
            Name = "PPL",
            Id = "ppl_layer",
            ShowInLegend = false,
            IsVisible = true,
            Opacity = 0.5
        };
        // The four boundary sublayer ids; every other sublayer of the service is hidden. The load
        // handler below also uses this list.
        List<long> visibleLayerIds = new() { ObecLayerId, CObceLayerId, MCastLayerId, ZsjLayerId };
        // Before the layer has loaded, Sublayers may still be empty, so the visibility is set
        // again in the Loaded handler.
        foreach (var layer in _pplLayer.Sublayers)
        {
            layer.IsVisible = visibleLayerIds.Contains(layer.Id);
        }

        // Once loaded, only the boundary sublayers are shown; a failed load is logged.
        _pplLayer.LoadStatusChanged += (sender, args) =>
        {
            // Runs on each transition to Loaded and reapplies the boundary-only visibility to the
            // sublayers that are now known.
            if (args.Status == Esri.ArcGISRuntime.LoadStatus.Loaded && sender is ArcGISMapImageLayer loadedLayer)
            {
                foreach (var sublayer in loadedLayer.Sublayers)
                {
                    sublayer.IsVisible = visibleLayerIds.Contains(sublayer.Id);
                }
            }

            // Every status except FailedToLoad ends here, including Loaded after the loop above.
            if (args.Status != Esri.ArcGISRuntime.LoadStatus.FailedToLoad)
            {
                return;
            }

            ArcGISMapImageLayer? imageLayer = sender as ArcGISMapImageLayer;
            // If the sender is not an image layer, imageLayer is null and the message is logged
            // without a source.
            _logger.LogError($"nepodarilo se inicilizovat ppl vrstvu: {imageLayer?.Source}");
        };

        // The layer is registered once per creation, and the map's layer order is refreshed right
        // after.
        _mapPlugin.RegisterLayer(_pplLayer);

        _mapPlugin.SortMapLayers();
    }

    /// <summary>
    /// Get from DB
    /// </summary>
    /// <param name="idJpo"></param>
    /// <returns></returns>
    private async Task<List<PplDTO>> GetFromDb(long idJpo)
    {
        // Stays empty when the query returns no rows or a null result.
        List<PplDTO> pplList = new();

        SimpleOracleDbHelper dbHelper = new(_properties.ConnectionString);

        // The column order here fixes the indices read below: x[0] is K_PPL_HZS through x[6] is
        // STUPEN_PPL. Both the JPO id and the integer value of State are placed directly into the
        // text.
        string sqlQuery = $"SELECT K_PPL_HZS, K_OBEC, K_MCAST, K_COBCE, K_ZSJ, K_JPO, STUPEN_PPL " +
                          $"FROM {_properties.PplTableName} " +
                          $"WHERE K_JPO = {idJpo} AND KC_PPL_STAV = {(int)State}";

        List<List<object>> result = await dbHelper.ExecuteReader(sqlQuery);
        
        // The null-conditional call skips mapping entirely if ExecuteReader returns null.
        result?.ForEach(x =>
        {
            // Each row is mapped by position, with DBNull becoming null. For example, the row [5,
            // 1234, DBNull, DBNull, 77, 9, 2] gives KPplHzs 5, KObec 1234, KMcast and KCobce null,
            // KZsj 77, KJpo 9 and StupenPpl 2.
            PplDTO ppl = new()
            {
                KPplHzs = x[0] is DBNull ? null : Convert.ToInt64(x[0]),
                KObec = x[1] is DBNull ? null : Convert.ToInt64(x[1]),
                KMcast = x[2] is DBNull ? null : Convert.ToInt64(x[2]),
                KCobce = x[3] is DBNull ? null : Convert.ToInt64(x[3]),
                KZsj = x[4] is DBNull ? null : Convert.ToInt64(x[4]),
                KJpo = x[5] is DBNull ? null : Convert.ToInt64(x[5]),
                StupenPpl = x[6] is DBNull ? null : Convert.ToInt32(x[6])
            };

            pplList.Add(ppl);
        });

        return pplList;
    }

    /// <summary>
    /// Metoda pro setovani rendereru (dle degruPPL)
    /// Porovnava atribut objectid
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    private Renderer GetRenderer(List<SimplePpl> list)
    {
        // Features are matched by their objectid value. No DefaultSymbol is set, so features whose
        // objectid is not in the list get no symbol from this renderer.
        UniqueValueRenderer renderer = new();
        renderer.FieldNames.Add(AttributeId);

        foreach (var decisionPpl in list)
        {
            // For example, grade 2 gives the text "Stupeň: 2", which is used as both label and
            // description.
            string label = $"Stupeň: {decisionPpl.Stupen}";
            // SetRenderer only creates entries with a non-null ObjectId, so the null-forgiving
            // operator holds for its lists.
            UniqueValue uniqueValue = new(label, label, GetSymbol(decisionPpl.Stupen), decisionPpl.ObjectId!);
            renderer.UniqueValues.Add(uniqueValue);
        }

        return renderer;
    }

    private static SimpleFillSymbol GetSymbol(int? stupen)
    {
        // One black outline, 1 unit wide, shared by every fill regardless of grade.
        SimpleLineSymbol outline = new(SimpleLineSymbolStyle.Solid,
            System.Drawing.Color.Black,
            1);

        // Grades 1 to 4 map to red, blue, green and gold. Null, the 99 fallback from SetRenderer
        // and any other value fall to gray.
        return stupen switch
        {
            1 => new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, System.Drawing.Color.Red, outline),
            2 => new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, System.Drawing.Color.DodgerBlue, outline),
            3 => new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, System.Drawing.Color.LimeGreen, outline),
            4 => new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, System.Drawing.Color.Gold, outline),
            _ => new SimpleFillSymbol(SimpleFillSymbolStyle.Solid, System.Drawing.Color.Gray, outline)
        };
    }

    /// <summary>
    /// The property names are compared as strings, so they must match the names raised by the two
    /// setters.
    /// </summary>
    private async void PplViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // Zmena stavu
        if (e.PropertyName == "State" && _lastIdJpo > 0)
        {
            // Redraws only after a JPO has been drawn and not cleared (_lastIdJpo > 0), and the
            // query uses the new State.
            await DrawPplAsync(_lastIdJpo);
        }
        // Zmena stavu
        if (e.PropertyName == "ActiveStatePll")
        {
            // Keeps the shared view model in step with the visibility flag.
            _sharedPplViewModel.PropertyChangedRaise();
        }
    }

    /// <summary>
    /// Nastavi renderer pro sloje
    /// </summary>
    /// <param name="list"></param>
    private void SetRenderer(List<PplDTO> list)
    {
        // Nothing is coloured until DrawPplAsync has created the layer.
        if (_pplLayer is null)
        {
            return;
        }
        
        // One list per boundary level, each holding at most one entry per area id.
        List<SimplePpl> pplObecList = new();
        List<SimplePpl> pplCObceList = new();
        List<SimplePpl> pplMCastList = new();
        List<SimplePpl> pplZsjList = new();
        
        // A single row can add to all four lists, one for each of its non-null area keys.
        foreach (var ppl in list)
        {
            // Obec
            if (ppl.KObec is not null)
            {
                // The linear search keeps ids unique but costs time proportional to the list size
                // for every row.
                SimplePpl? pplObec = pplObecList.FirstOrDefault(x => x.ObjectId == ppl.KObec);

                if (pplObec is null)
                {
                    pplObec = new SimplePpl
                    {
                        ObjectId = ppl.KObec,
                        Stupen = ppl.StupenPpl
                    };
                    pplObecList.Add(pplObec);
                }
                else
                {
                    // nastaveny stupen ppl bude z vsech dat vzdy mensi 
                    pplObec.Stupen = Math.Min(pplObec.Stupen ?? 99, ppl.StupenPpl ?? 99);
                }
            }

            // C OBCE
            if (ppl.KCobce is not null)
            {
                // The same merge as for obec, keyed by KCobce.
                SimplePpl? pplCObec = pplCObceList.FirstOrDefault(x => x.ObjectId == ppl.KCobce);

                if (pplCObec is null)
                {
                    pplCObec = new SimplePpl
                    {
                        ObjectId = ppl.KCobce,
                        Stupen = ppl.StupenPpl
                    };
                    pplCObceList.Add(pplCObec);
                }
                else
                {
                    // nastaveny stupen ppl bude z vsech dat vzdy mensi 
                    pplCObec.Stupen = Math.Min(pplCObec.Stupen ?? 99, ppl.StupenPpl ?? 99);
                }
            }

            // MC
            if (ppl.KMcast is not null)
            {
                // The same merge, keyed by KMcast.
                SimplePpl? pplMCast = pplMCastList.FirstOrDefault(x => x.ObjectId == ppl.KMcast);

                if (pplMCast is null)
                {
                    pplMCast = new SimplePpl
                    {
                        ObjectId = ppl.KMcast,
                        Stupen = ppl.StupenPpl
                    };
                    pplMCastList.Add(pplMCast);
                }
                else
                {
                    // nastaveny stupen ppl bude z vsech dat vzdy mensi 
                    pplMCast.Stupen = Math.Min(pplMCast.Stupen ?? 99, ppl.StupenPpl ?? 99);
                }
            }

            // Zsj
            if (ppl.KZsj is not null)
            {
                // The same merge, keyed by KZsj.
                SimplePpl? pplZsj = pplZsjList.FirstOrDefault(x => x.ObjectId == ppl.KZsj);

                if (pplZsj is null)
                {
                    pplZsj = new SimplePpl
                    {
                        ObjectId = ppl.KZsj,
                        Stupen = ppl.StupenPpl
                    };
                    pplZsjList.Add(pplZsj);
                }
                else
                {
                    // nastaveny stupen ppl bude z vsech dat vzdy mensi 
                    pplZsj.Stupen = Math.Min(pplZsj.Stupen ?? 99, ppl.StupenPpl ?? 99);
                }
            }
        }

        // Jednotlive sublayers
        if (_pplLayer.Sublayers.FirstOrDefault(x => x.Id == ObecLayerId) is ArcGISMapImageSublayer subLayer)
        {
            // The renderer is replaced on every draw, so areas of a previous JPO lose their
            // symbols. If a sublayer is missing, for example after a failed load, its step is
            // skipped.
            subLayer.Renderer = GetRenderer(pplObecList);
        }
        if (_pplLayer.Sublayers.FirstOrDefault(x => x.Id == CObceLayerId) is ArcGISMapImageSublayer subLayerCObec)
        {
            subLayerCObec.Renderer = GetRenderer(pplCObceList);
        }
        if (_pplLayer.Sublayers.FirstOrDefault(x => x.Id == MCastLayerId) is ArcGISMapImageSublayer subLayerMCast)
        {
            subLayerMCast.Renderer = GetRenderer(pplMCastList);
        }
        if (_pplLayer.Sublayers.FirstOrDefault(x => x.Id == ZsjLayerId) is ArcGISMapImageSublayer subLayerZsj)
        {
            subLayerZsj.Renderer = GetRenderer(pplZsjList);
        }

        // Shows the layer again if ClearDrawPpl hid it.
        _pplLayer.IsVisible = true;
    }

    /// <summary>
    /// The layer stays registered in the map and is only hidden. After this call, State changes no
    /// longer trigger a redraw.
    /// </summary>
    public void ClearDrawPpl()
    {
        ActiveStatePll = false;

        if (_pplLayer is not null)
        {
            _pplLayer.IsVisible = false;
        }

        // Zero disables the redraw check in PplViewModel_PropertyChanged.
        _lastIdJpo = 0;
    }

    /// <summary>
    /// Posledni Id Jpo (pokud se zmeni state PPL)
    /// </summary>
    private long _lastIdJpo = 0;

    /// <summary>
    /// Vyrese Ppl pro danou JPO
    /// </summary>
    /// <param name="idJpo"></param>
    public async Task DrawPplAsync(long idJpo)
    {
        // Without a service URL the method returns before touching ActiveStatePll or the database.
        if (_properties.NisizsUzemiServiceUrl is null)
        {
            return;
        }

        // Set before the query starts, so the state ribbon group appears while the rows are still
        // loading.
        ActiveStatePll = true;
        
        // The rows are read before the layer exists, using the State in effect at this moment.
        List<PplDTO> pplList = await GetFromDb(idJpo);

        if (_pplLayer is null)
        {
            CreateLayer();
        }

        if (_pplLayer is not null)
        {
            // Recreates the layer when the configured URL no longer matches the current layer's
            // source.
            if (_pplLayer.Source.ToString() != _properties.NisizsUzemiServiceUrl)
            {
                // The old layer is removed by its id before CreateLayer registers a new one with
                // the same id.
                _mapPlugin.RemoveMapLayer(_pplLayer.Id);
                CreateLayer();
            }
            // A load failure is swallowed here, so SetRenderer still runs, and its sublayer
            // lookups may then find nothing.
            try
            {
                // Sublayers are only known once the layer has loaded.
                await _pplLayer.LoadAsync();
            }
            catch (Exception)
            {
                // A failed load is logged by the LoadStatusChanged handler.
            }
            // Coloring needs loaded sublayers, which is why it comes after the load attempt.
            SetRenderer(pplList);

            // Stored only after rendering, so a later State change redraws this same JPO.
            _lastIdJpo = idJpo;
        }
    }

    /// <summary>
    /// Inicializace controlu
    /// </summary>
    /// <param name="controlManager"></param>
    public void InitializeControls(IControlManager controlManager)
    {
        // State group
        if (controlManager.GetMenuControl(typeof(PplStateRibbonGroup)).Control is RadRibbonGroup pplStateGroup)
        {
            // The group's Visibility follows ActiveStatePll through BooleanToVisibilityConverter.
            pplStateGroup.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(ActiveStatePll))
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Converter = new BooleanToVisibilityConverter()
            });
        }

        // Aktualni
        if (controlManager.GetMenuControl(typeof(AktualniStateRibbonButton)).Control is RadRibbonToggleButton aktualniButton)
        {
            // Each state button binds IsChecked to State and differs only in ConverterParameter. A
            // value written back to State goes through the setter and so triggers a redraw.
            aktualniButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("State")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                ConverterParameter = PplStavEnum.aktualni,
                Converter = new PplStateConverter()
            });
        }

        // KeSchvaleniStateRibbonButton
        if (controlManager.GetMenuControl(typeof(KeSchvaleniStateRibbonButton)).Control is RadRibbonToggleButton keSchvaleniButton)
        {
            keSchvaleniButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("State")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                ConverterParameter = PplStavEnum.keSchvaleni,
                Converter = new PplStateConverter()
            });
        }

        // NavrhStateRibbonButton
        if (controlManager.GetMenuControl(typeof(NavrhStateRibbonButton)).Control is RadRibbonToggleButton navrhButton)
        {
            navrhButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("State")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                ConverterParameter = PplStavEnum.navrh,
                Converter = new PplStateConverter()
            });
        }

        // PozastavenyStateRibbonButton
        if (controlManager.GetMenuControl(typeof(PozastavenyStateRibbonButton)).Control is RadRibbonToggleButton pozastavenyButton)
        {
            pozastavenyButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("State")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                ConverterParameter = PplStavEnum.pozastaveny,
                Converter = new PplStateConverter()
            });
        }

        // RozpracovanyStateRibbonButton
        if (controlManager.GetMenuControl(typeof(RozpracovanyStateRibbonButton)).Control is RadRibbonToggleButton rozpracovanyButton)
        {
            rozpracovanyButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("State")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                ConverterParameter = PplStavEnum.rozpracovany,
                Converter = new PplStateConverter()
            });
        }

        // SchvalenyStateRibbonButton
        if (controlManager.GetMenuControl(typeof(SchvalenyStateRibbonButton)).Control is RadRibbonToggleButton schvalenyButton)
        {
            // The last of the six state bindings. Any control that GetMenuControl does not return
            // as the expected Telerik type is left unbound.
            schvalenyButton.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, new Binding("State")
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                ConverterParameter = PplStavEnum.schvaleny,
                Converter = new PplStateConverter()
            });
        }
    }
}
