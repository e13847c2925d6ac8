/*
 * Enums shared by the adapter contracts: symbol offsets, the two spatial reference choices, the
 * layer ids passed to IRCSAdapter's refresh, filter and visibility methods, the bit flags combined
 * for ExportMapAsync, and the document kinds passed to GenerateWsdpPdf.
 */
using GisPublicContracts.IntegrationDTOs.GeneralDTO;
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using System;

namespace GisPublicContracts.IntegrationInterfaces
{
    /// <summary>
    /// Predefined MapMarker offsets
    /// </summary>
    public enum MarkerSymbolOffset
    {
        /// <summary>
        /// All four members have the value 15, so they compare equal to each other, and which name
        /// ToString returns for 15 is not defined.
        /// </summary>
        IncidentOffsetX = 15,
        IncidentOffsetY = 15,
        VehicleOffsetX = 15,
        VehicleOffsetY = 15
    }
    public enum SupportedSpatialReference
    {
        Wgs = 0,
        Sjtsk = 1
    }

    /// <summary>
    /// Members without explicit values are numbered from 0 in order, IkisObjektLayer = 0 through
    /// IkisZasahLayer = 20. The aliases below reuse those numbers, so inserting a member shifts
    /// every later value and the aliases that point at it.
    /// </summary>
    public enum IntegrationMapLayers
    {
        IkisObjektLayer,
        FireUnitLayer,
        IncidentLayer,
        FeatureLayer,//gps
        TermActionLayer,
        VehicleLayer,
        VehicleTraceLayer,
        HistoryTrackLayer,
        DecorationLayers,//znaceni zoomu
        ZpvLayer,
        VoxSireneLayer,
        PegasLayer,
        MeteoAlarmLayer,
        CampLayer,
        OtherVehicleLayers,
        CasBoatLayer,
        AedLayer,
        FrLayer,
        MrLayer,
        Directions,
        IkisZasahLayer,

        // Other names the callers use for the layers above.
        IkisObjects = IkisObjektLayer, IncidentsLayer = IkisObjektLayer,
        IkisFireUnitLayer = FireUnitLayer, FireUnits = FireUnitLayer,
        Feature = FeatureLayer,
        /// <summary>
        /// FireUnitsLayer equals TermActionLayer (4), not FireUnitLayer (1). Likewise
        /// IncidentsLayer above equals IkisObjektLayer (0), not IncidentLayer (2).
        /// </summary>
        IkisTermActionLayer = TermActionLayer, FireUnitsLayer = TermActionLayer,
        IkisVehicleLayer = VehicleLayer, Vehicles = VehicleLayer,
        Trace = VehicleTraceLayer,
        History = HistoryTrackLayer,
        IkisZpvLayer = ZpvLayer,
        IkisVoxSireneLayer = VoxSireneLayer,
        IkisPegasLayer = PegasLayer,
        MeteoAlarm = MeteoAlarmLayer,
        IkisCampLayer = CampLayer, Camp = CampLayer,
        JPO = AedLayer, JSDHZS = FrLayer, JRES = MrLayer,
    }

    /// <summary>
    /// Each base member is a distinct power of two, so layers combine with |, e.g. VehicleLayer |
    /// IncidentLayer = 64 + 128 = 192. None (0) selects no layer. Aliases share the same bits.
    /// </summary>
    [Flags]
    public enum IntegrationExportMapLayers
    {
        None = 0,
        IkisObjektLayer = 1,
        FireUnitLayer = 2,
        NoteMapGraphicsLayer = 4,
        SOSGraphicsLayer = 8,
        ZpvLayer = 16,
        SelectedIncidentLayer = 32,
        VehicleLayer = 64,
        IncidentLayer = 128,
        SapLayers = 256,

        // Other names the callers use for the layers above.
        IkisObjects = IkisObjektLayer, BaseLayers = IkisObjektLayer,
        FireUnits = FireUnitLayer, JPO = FireUnitLayer,
        Notes = NoteMapGraphicsLayer, Message = NoteMapGraphicsLayer,
        Sos = SOSGraphicsLayer, OSOS = SOSGraphicsLayer,
        SelectedIncidents = SelectedIncidentLayer,
        Vehicles = VehicleLayer,
        Incidents = IncidentLayer,
    }

    public enum WsdpType
    {
        Parcel,
        Building
    }
}
