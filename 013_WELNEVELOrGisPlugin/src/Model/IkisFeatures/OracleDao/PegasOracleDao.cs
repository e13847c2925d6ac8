/*
 * Binds the Pegas table to the shared Oracle query code by setting the key column, the table from
 * plugin properties and the columns to select. Rows become MapPegasFeature instances. The two
 * CreateNew overloads add a point feature to the model's handled Pegas features, one of them also
 * setting the feature's Id.
 */
namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

using GisPublicContracts.IntegrationDTOs.GeometryDTO;

using Oracle.ManagedDataAccess.Client;

public class PegasOracleDao : IkisOracleDaoBase
{
    public PegasOracleDao(OrModel orModel, OrGISPluginProperties properties) : base(orModel, properties)
    {
        this.IdFieldName = "K_SP";
        this.TableName = Properties.PegasTableName;
        // This list reads S_WGS_X and S_WGS_Y, not the JTSK columns the other DAOs select.
        this.SelectFields = "K_SP, N_SP, BSM_RN, BSM_SWITCH, BSM_CELL, S_WGS_X, S_WGS_Y, BSM_OS";
    }

    protected override MapFeature CreateFeature(OracleDataReader reader)
    {
        return new MapPegasFeature(reader);
    }

    public override void CreateNew(Point pnt)
    {
        this.OrModel.HandledPegasFeatures.Add(new MapPegasFeature(pnt));
    }

    public override void CreateNew(Point pnt, long id)
    {
        // The given id is stored in Id, where the object and term action DAOs use TmpId.
        this.OrModel.HandledPegasFeatures.Add(new MapPegasFeature(pnt) { Id = id });
    }
}
