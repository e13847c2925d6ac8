/*
 * Binds the Vox device table to the shared Oracle query code by setting the key column, the table
 * from plugin properties and the select list. Rows become MapVoxFeature instances. CreateNew adds
 * a point feature to the model's handled Vox siren features, with or without an Id.
 */
namespace WELNEVEL.OrGISPlugin.Model.IkisFeatures.OracleDao;

using GisPublicContracts.IntegrationDTOs.GeometryDTO;

using Oracle.ManagedDataAccess.Client;

public class VoxOracleDao : IkisOracleDaoBase
{
    public VoxOracleDao(OrModel orModel, OrGISPluginProperties properties) : base(orModel, properties)
    {
        this.IdFieldName = "K_VOX_DEVICE";
        this.TableName = Properties.VoxTableName;
        // The trailing space ends up in the SQL before " from ", which Oracle accepts.
        this.SelectFields = "K_VOX_DEVICE,ADDRESS,NAME,TYPE,TYPE_DESC,JTSK_X,JTSK_Y ";
    }

    protected override MapFeature CreateFeature(OracleDataReader reader)
    {
        return new MapVoxFeature(reader);
    }

    public override void CreateNew(Point pnt)
    {
        this.OrModel.HandledVoxSirenFeatures.Add(new MapVoxFeature(pnt));
    }

    public override void CreateNew(Point pnt, long id)
    {
        // Without this overload's id the feature keeps whatever Id its point constructor gives it.
        this.OrModel.HandledVoxSirenFeatures.Add(new MapVoxFeature(pnt) { Id = id});
    }
}
