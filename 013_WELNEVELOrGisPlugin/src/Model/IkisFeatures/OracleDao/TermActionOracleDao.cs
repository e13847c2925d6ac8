/*
 * Binds the term action table to the shared Oracle query code. It sets the key column, the table
 * from plugin properties, the selected columns and a Filter that keeps only rows still valid by
 * PLATI_DO. Rows become MapTermActionFeature instances, and CreateNew adds a point feature with a
 * temporary id to the model.
 */
namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

using GisPublicContracts.IntegrationDTOs.GeometryDTO;

using Oracle.ManagedDataAccess.Client;

public class TermActionOracleDao : IkisOracleDaoBase
{
    public TermActionOracleDao(OrModel orModel, OrGISPluginProperties properties) : base(orModel, properties)
    {
        this.IdFieldName = "K_TMI";
        this.TableName = Properties.TermActTableName;
        // The base appends this SQL to FindInExtent and FindAll, so rows whose PLATI_DO is not
        // later than the database's SYSDATE are left out there. FindById and LoadEmbedded do not
        // use it.
        this.Filter = "PLATI_DO > SYSDATE";
        this.SelectFields =
            "K_TMI,N_TMI,KC_TMI_TYP,KC_TMI_PODTYP,POZNAMKA,PLATI_OD,PLATI_DO,KC_ZDROJ,ZODP_OS,ZODP_PS,ZP_ZAJIST,ZODP_TEL,ZODP_TEL1,ADRESA,JTSK_Y,JTSK_X, NC_TMI_PODTYP, ZODP_EMAIL, PRUJEZD_IZS, POC_DOSP, POC_DETI, DOC, STEL";
    }

    protected override MapFeature CreateFeature(OracleDataReader reader)
    {
        return new MapTermActionFeature(reader);
    }

    public override void CreateNew(Point pnt, long id)
    {
        // The id goes to TmpId on the model's HandedTermActionFeatures collection.
        this.OrModel.HandedTermActionFeatures.Add(new MapTermActionFeature(pnt) { TmpId = id });
    }
}
