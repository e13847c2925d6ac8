/*
 * Copies an ArcGISServer's base URL, alias, token URL and credential into a flat catalog object,
 * and also allows an empty instance whose properties are filled in afterwards.
 */
using WELNEVEL.CatalogModel.Model.ArcGISServerModel;

namespace WELNEVEL.CatalogModel.Model.CatalogSerializeObjects
{
    public class ArcGisServerSerializeObject : BaseCatalogObect
    {


        #region Public properties

        public string Url { get; set; }


        #endregion

        public ArcGisServerSerializeObject(ArcGISServer server)
        {
            Url = server.BaseURL;
            Alias = server.Alias;
            GetTokenUrl = server.GetTokenUrl;
            NetworkCredential = server.NetworkCredential;
        }

        public ArcGisServerSerializeObject()
        {
        }
    }


}
