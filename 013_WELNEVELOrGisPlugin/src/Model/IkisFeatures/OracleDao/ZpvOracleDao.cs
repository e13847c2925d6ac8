/*
 * Binds the water source table to the shared Oracle query code by naming the key column, the table
 * from plugin properties and the columns to select. Rows are mapped to MapZpvFeature instances.
 * The CreateNew overloads add a point feature to the model's handled Zpv features, the second one
 * also setting Id.
 */
namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

using GisPublicContracts.IntegrationDTOs.GeometryDTO;

using Oracle.ManagedDataAccess.Client;

public class ZpvOracleDao : IkisOracleDaoBase
{
    public ZpvOracleDao(OrModel orModel, OrGISPluginProperties properties) : base(orModel, properties)
    {
        this.IdFieldName = "K_ZDROJ_PV";
        this.TableName = Properties.ZpvTableName;
        // Every column MapZpvFeature reads from a row must be listed here, because the reader
        // returns only selected columns.
        this.SelectFields = "K_ZDROJ_PV, KC_ZDROJ_PV, NC_ZDROJ_PV,VYDATNOST, VYDATNOST_VYZNAM, NASTUPNI_PLOCHA, I_ZDROJ_PV, N_ZDROJ_PV, TLAK, DOSTUPNOST,GARANTOVANY, JTSK_Y,JTSK_X, ADRESA ";
    }

    protected override MapFeature CreateFeature(OracleDataReader reader)
    {
        return new MapZpvFeature(reader);
    }

    public override void CreateNew(Point pnt)
    {
        this.OrModel.HandledZpvFeatures.Add(new MapZpvFeature(pnt));
    }

    public override void CreateNew(Point pnt, long id)
    {
        // The id is stored in Id, as in the Pegas and Vox DAOs.
        this.OrModel.HandledZpvFeatures.Add(new MapZpvFeature(pnt) { Id = id});
    }
}
