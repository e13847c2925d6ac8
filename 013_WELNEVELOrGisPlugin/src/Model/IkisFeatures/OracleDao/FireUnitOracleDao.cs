/*
 * Binds the fire unit table to the shared Oracle query code. The constructor names the key column,
 * the table taken from plugin properties and the selected columns. CreateFeature maps each row,
 * and CreateNew adds a feature at a point to the model's handled fire units.
 */
namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

using GisPublicContracts.IntegrationDTOs.GeometryDTO;

using Oracle.ManagedDataAccess.Client;

public class FireUnitOracleDao : IkisOracleDaoBase
{
    public FireUnitOracleDao(OrModel orModel, OrGISPluginProperties properties) : base(orModel, properties)
    {
        this.IdFieldName = "K_JPO";
        this.TableName = Properties.FireUnitsTableName;
        // Every column the feature reads from a row has to be listed here, because the reader
        // holds only the selected columns.
        this.SelectFields = "K_JPO,N_JPO,ADRESA,K_JPO_MATKA,N_JPO_MATKA,KC_JPO,ZC_JPO,JTSK_Y,JTSK_X";
    }

    protected override MapFeature CreateFeature(OracleDataReader reader)
    {
        return new MapFireUnitFeature(reader);
    }

    public override void CreateNew(Point pnt)
    {
        this.OrModel.HandledFireUnitsFeatures.Add(new MapFireUnitFeature(pnt));
    }
}
