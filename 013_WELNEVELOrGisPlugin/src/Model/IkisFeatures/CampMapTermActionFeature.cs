/*
 * A term-action map feature that adds two display flags to its base: IsPlanned, worked out from
 * StartTime on each read, and a Visible switch. Visible announces its changes through the base
 * feature's shared handlers, so anything listening to the base properties also hears Visible.
 * Every constructor passes its argument straight to the base constructor.
 */
using Esri.ArcGISRuntime.UI;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Linq;
using System.ComponentModel;
using GisPublicContracts.IntegrationDTOs.TermActionDTO;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using System.Text.Json.Serialization;

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures;

public class CampMapTermActionFeature : MapTermActionFeature
{
    public CampMapTermActionFeature() : base() { }
    public CampMapTermActionFeature(Point pnt) : base(pnt) { }
    public CampMapTermActionFeature(OracleDataReader reader) : base(reader) { }
    /// <summary>
    ///     Generating universal feature from esri graphic
    /// </summary>
    /// <param name="feature"></param>
    public CampMapTermActionFeature(Graphic feature) : base(feature) { }
    public CampMapTermActionFeature(TermActionFeature dto) : base(dto) { }

    /// <summary>
    /// Compared with local DateTime.Now on each read and never announced; a start equal to the
    /// current instant counts as planned, one a second earlier does not.
    /// </summary>
    public bool IsPlanned => StartTime >= System.DateTime.Now;

    private bool _visible = true;
    public bool Visible
    {
        get { return _visible; }
        set
        {
            _visible = value;
            PropertyChanged.Raise(() => Visible);
        }
    }
    /// <summary>
    /// Raises on the MapFeature event, as the base classes' properties do.
    /// </summary>
    private new PropertyChangedEventHandler PropertyChanged => PropertyChangedHandlers;

    public override void Update(DynamicFeature aNewObj)
    {
        base.Update(aNewObj);
    }
}
