/*
 * Loads camp term-action features and creates new ones in the model. The constructor fills the
 * inherited query settings: key K_TMI, the configured table, a filter that keeps rows whose
 * PLATI_DO is later than SYSDATE, and the column list. Each row read becomes a
 * CampMapTermActionFeature whose visibility follows the view model's planned or actual camp
 * switch.
 */
using GisPublicContracts.IntegrationDTOs.GeometryDTO;
using Oracle.ManagedDataAccess.Client;
using WELNEVEL.OrGISPlugin.ViewModels;

namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

public class CampOracleDao : IkisOracleDaoBase
{
    private readonly IkisViewModel _ikisViewModel;

    public CampOracleDao(OrModel orModel, OrGISPluginProperties properties, IkisViewModel ikisViewModel) : base(orModel,
        properties)
    {
        _ikisViewModel = ikisViewModel;
        IdFieldName = "K_TMI";
        TableName = Properties.TermActTableName;
        Filter = "PLATI_DO > SYSDATE";
        SelectFields =
            "K_TMI,N_TMI,KC_TMI_TYP,KC_TMI_PODTYP,POZNAMKA,PLATI_OD,PLATI_DO,KC_ZDROJ,ZODP_OS,ZODP_PS,ZP_ZAJIST,ZODP_TEL,ZODP_TEL1,ADRESA,JTSK_Y,JTSK_X, NC_TMI_PODTYP, ZODP_EMAIL, PRUJEZD_IZS, POC_DOSP, POC_DETI, DOC, STEL";
    }

    protected override MapFeature CreateFeature(OracleDataReader reader)
    {
        var actFeature = new CampMapTermActionFeature(reader);
        actFeature.Visible = actFeature.IsPlanned ? _ikisViewModel.ShowPlannedCamp : _ikisViewModel.ShowActualCamp;
        return actFeature;
    }

    public override void CreateNew(Point pnt, long id)
    {
        // The new feature carries the caller's id as TmpId.
        OrModel.HandedTermActionFeatures.Add(new CampMapTermActionFeature(pnt) { TmpId = id });
    }
}
