/*
 * Binds the object table to the shared Oracle query code by setting the key column, the table from
 * plugin properties and the select list. Rows become MapObjektFeature instances, and CreateNew
 * adds a point feature with a temporary id to the model's handled objects.
 */
namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

using GisPublicContracts.IntegrationDTOs.GeometryDTO;

using Oracle.ManagedDataAccess.Client;

public class IkisObjektOracleDao : IkisOracleDaoBase
{
    public IkisObjektOracleDao(OrModel orModel, OrGISPluginProperties properties) : base(orModel, properties)
    {
        this.IdFieldName = "K_O_PTS";
        this.TableName = Properties.IkisOPtsTableName;
        this.SelectFields = "K_O_PTS,N_O_PTS,DZP,SKUPID,PRO_VYJEZD,DOC,ADRESA,JTSK_Y,JTSK_X";
    }

    protected override MapFeature CreateFeature(OracleDataReader reader)
    {
        return new MapObjektFeature(reader);
    }

    public override void CreateNew(Point pnt, long id)
    {
        // The id goes to TmpId, not Id, unlike the Pegas, Vox and Zpv classes.
        this.OrModel.HandledIkisObjektFeatures.Add(new MapObjektFeature(pnt) { TmpId = id });
    }
}
