/*
 * Requests property reports from a SOAP reporting service for a parcel, a building or a map point,
 * waits for the server to finish each report, downloads it, then deletes it on the server. Both
 * public PDF methods first reuse a temp-folder PDF younger than ReportExpirationMin. Otherwise
 * they generate, poll the state, fetch and delete, then write the bytes to that same temp path and
 * raise GenerationCompleted on every exit. GetParcelOrBuildingIdAsync uses the same
 * poll-fetch-delete order with an XML report and reads ids and coordinates from it. Each service
 * call runs on a worker task, and failures go into the shared _errorMessage field that
 * ShowErrorMessage displays.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Esri.ArcGISRuntime.Geometry;
using GisPublicContracts.IntegrationInterfaces;
using Telerik.Windows.Controls;
using TelerikUtils.PredefinedDialogs;
using WELNEVEL.Commons.EsriUtils.CoordinateUtils;
using WELNEVEL.Commons.Extensions.StringExtensions;
using WELNEVEL.GisCore.PluginInterfaces;
using GenerationCompletedHandler = WELNEVEL.GisCore.PluginInterfaces.GenerationCompletedHandler;
using WsdpType = GisPublicContracts.IntegrationInterfaces.WsdpType;
using Microsoft.Extensions.Logging;

namespace WELNEVEL.WSDPPlugin.Client
{
    public class WSDPClient
    {
        /// <summary>
        /// Minutes a cached report PDF stays reusable; FindValidWsdpReportPdf compares the file's
        /// age against it, so a file 10 minutes old is returned and one 20 minutes old is deleted.
        /// </summary>
        private const int ReportExpirationMin = 15;

        #region Private properties
        private readonly ILogger<WSDPClient> _logger;
        /// <summary>
        /// Sent with every generate request as the cisloJednaci item, paired with _reasonCode as
        /// ucelKod.
        /// </summary>
        private readonly string _reason;
        private readonly INotificationManager _notificationManager;
        private readonly sestavyClient _sestavyClient;
        /// <summary>
        /// Last failure text, shared by all private steps; each public PDF method clears it on
        /// entry and later steps overwrite it, so ShowErrorMessage reports whichever step failed
        /// most recently. Because it belongs to the instance, overlapping calls on one instance
        /// write into the same field.
        /// </summary>
        private string _errorMessage;
        /// <summary>
        /// Fixed value sent as ucelKod in every generate request.
        /// </summary>
        private string _reasonCode = "1";
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the service proxy and replaces its binding with one derived from a
        /// BasicHttpBinding; the credentials set here feed the username message credential that
        /// binding requires.
        /// </summary>
        public WSDPClient(string sestavyEndPoint, string name, string password, string reason, string proxyUrl, INotificationManager notificationManager, ILogger<WSDPClient> logger)
        {
            _logger = logger;
            _reason = reason;
            _notificationManager = notificationManager;

            // The empty CustomBinding only satisfies the proxy constructor; it is replaced at the
            // end of this constructor.
            _sestavyClient = new sestavyClient(new CustomBinding(), new EndpointAddress(sestavyEndPoint));
            _sestavyClient.ClientCredentials.UserName.UserName = name;
            _sestavyClient.ClientCredentials.UserName.Password = password;

            // HTTPS transport with the username and password carried as a SOAP message credential,
            // and MTOM encoding for binary report content.
            var basicBinding = new BasicHttpBinding(BasicHttpSecurityMode.TransportWithMessageCredential) { MessageEncoding = WSMessageEncoding.Mtom };
            basicBinding.Security.Message.ClientCredentialType = BasicHttpMessageCredentialType.UserName;
            // Raised to Int32.MaxValue so large report files are not rejected by the binding's
            // default message size limits.
            basicBinding.MaxReceivedMessageSize = Int32.MaxValue;
            basicBinding.MaxBufferSize = Int32.MaxValue;
            // With a proxy URL the system default proxy is switched off and the given one is used;
            // with null or whitespace the default proxy settings stay in effect.
            if (!string.IsNullOrWhiteSpace(proxyUrl))
            {
                basicBinding.UseDefaultWebProxy = false;
                basicBinding.ProxyAddress = new Uri(proxyUrl);
            }
            // The binding is unpacked into elements so the security element can be edited, which
            // keeps the timestamp out of the security header; the elements are then wrapped back
            // into a CustomBinding.
            BindingElementCollection elements = basicBinding.CreateBindingElements();
            elements.Find<SecurityBindingElement>().IncludeTimestamp = false;
            CustomBinding binding = new CustomBinding(elements);

            _sestavyClient.Endpoint.Binding = binding;
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised by both PDF methods on every exit path (cached, failed or generated) with the
        /// requested id, the message, the report bytes and the file path; bytes and path are null
        /// on failure.
        /// </summary>
        public event GenerationCompletedHandler GenerationCompleted;
        #endregion

        #region Private methods

        /// <summary>
        /// Asks the service to generate a PDF report for one parcel id and returns the server's
        /// report id. It returns null when no report came back, the call threw, or the returned id
        /// is not a number; when no report came back, the first vysledek value becomes
        /// _errorMessage.
        /// </summary>
        private async Task<long?> GenerateParcelReportAsync(long parcelaId)
        {
            long? id = default;

            _logger?.LogInformation($"ParcId = {parcelaId}");

            // The synchronous proxy call runs on a task so the caller can await it.
            string id2 = await Task<string>.Factory.StartNew(() =>
            {
                try
                {
                    GenerujSestavuResponseType responseType = _sestavyClient.generujInfoOParcelach(new GenerujInfoOParcelachRequestType
                    {
                        Items = new string[] { parcelaId.ToString() },
                        ItemsElementName = new ItemsChoiceType6[] { ItemsChoiceType6.parcelaId },
                        format = FormatSestavyType.pdf,
                        Items1 = new object[] { _reason, _reasonCode },
                        Items1ElementName = new Items1ChoiceType2[] { Items1ChoiceType2.cisloJednaci, Items1ChoiceType2.ucelKod }
                    });

                    // Only the first report in the list is used.
                    if (responseType?.reportList != null && responseType.reportList.Any())
                        return responseType.reportList.First().id;
                    _errorMessage = responseType?.vysledek?.FirstOrDefault()?.Value ?? string.Empty;
                }
                catch (Exception e)
                {
                    _errorMessage = e.Message;
                    _logger?.LogError(_errorMessage);
                }

                return null;
            });

            // A non-numeric id such as "abc" fails TryParse and leaves the result null, which
            // callers treat as a failed generation.
            if (!string.IsNullOrWhiteSpace(id2) && long.TryParse(id2, out long r))
                id = r;

            return id;
        }

        /// <summary>
        /// Same flow as GenerateParcelReportAsync, but for a building id via generujInfoOStavbach.
        /// </summary>
        private async Task<long?> GenerateBuildingReportAsync(long buildingId)
        {
            long? id = default;

            _logger?.LogInformation($"BudId = {buildingId}");

            string id2 = await Task<string>.Factory.StartNew(() =>
            {
                try
                {
                    GenerujSestavuResponseType responseType = _sestavyClient.generujInfoOStavbach(new GenerujInfoOStavbachRequestType
                    {
                        Items = new string[] { buildingId.ToString() },
                        ItemsElementName = new ItemsChoiceType8[] { ItemsChoiceType8.stavbaId },
                        format = FormatSestavyType.pdf,
                        Items1 = new object[] { _reason, _reasonCode },
                        Items1ElementName = new Items1ChoiceType3[] { Items1ChoiceType3.cisloJednaci, Items1ChoiceType3.ucelKod }
                    });

                    if (responseType?.reportList != null && responseType.reportList.Any())
                        return responseType.reportList.First().id;
                    _errorMessage = responseType?.vysledek?.FirstOrDefault()?.Value ?? string.Empty;
                }
                catch (Exception e)
                {
                    _errorMessage = e.Message;
                    _logger?.LogError(_errorMessage);
                }

                return null;
            });

            if (!string.IsNullOrWhiteSpace(id2) && long.TryParse(id2, out long r))
                id = r;

            return id;
        }

        /// <summary>
        /// Returns the state of the first report listed for the id, or null when the list is empty
        /// or the call throws; the polling loops treat null as a failure.
        /// </summary>
        private async Task<ReportStavType?> CheckReportStateAsync(long id)
        {
            return await Task<ReportStavType?>.Factory.StartNew(() =>
            {
                try
                {
                    GenerujSestavuResponseType responseType = _sestavyClient.seznamSestav(new SeznamSestavRequestType { idSestavy = id.ToString() });
                    if (responseType?.reportList != null && responseType.reportList.Any())
                        return responseType.reportList.First().stav;
                }
                catch (Exception e)
                {
                    _errorMessage = e.Message;
                    _logger?.LogError(_errorMessage);
                }

                return default;
            });
        }

        /// <summary>
        /// Downloads the report content from souborSestavy of the first listed report; returns null
        /// on an empty list or an exception, which callers treat as failure.
        /// </summary>
        private async Task<byte[]> GetReportAsync(long id)
        {
            return await Task<byte[]>.Factory.StartNew(() =>
            {
                try
                {
                    GenerujSestavuResponseType responseType = _sestavyClient.vratSestavu(new VratSestavuRequestType { idSestavy = id.ToString() });
                    if (responseType?.reportList != null && responseType.reportList.Any())
                        return responseType.reportList.First().souborSestavy;
                }
                catch (Exception e)
                {
                    _errorMessage = e.Message;
                    _logger?.LogError(_errorMessage);
                }

                return null;
            });
        }

        /// <summary>
        /// Unlike the other service wrappers this has no catch, so an exception from smazSestavu
        /// propagates out of the public method awaiting it.
        /// </summary>
        private async Task DeleteReportAsync(long id)
        {
            await Task.Factory.StartNew(() =>
            {
                _sestavyClient.smazSestavu(new SmazSestavuRequestType { idSestavy = id.ToString() });
            });
        }

        /// <summary>
        /// Uses the notification manager when one was supplied, otherwise shows a modal error
        /// dialog; the text is the fixed prefix plus _errorMessage.
        /// </summary>
        private void ShowErrorMessage()
        {
            if (_notificationManager != null)
                _notificationManager.AddNotification("REN Report",
                    "Nepodařilo se vygenerovat report: " + _errorMessage, NotificationTypeEnum.Error,
                    NotificationTargetEnum.Both);
            else
                RadWindowHelper.ShowErrorMB("REN Report", "Nepodařilo se vygenerovat report: " + _errorMessage);
        }

        /// <summary>
        /// Writes the bytes to the path from CreateWsdpReportPdfPath, replacing any existing file,
        /// and returns the path, or null if writing fails.
        /// </summary>
        private string WriteFile(byte[] data, WsdpType wsdpType, long id)
        {
            string filePath = CreateWsdpReportPdfPath(wsdpType, id);
            // The delete sits outside the try, so if File.Delete throws, the exception reaches the
            // caller instead of producing a null return.
            if (System.IO.File.Exists(filePath))
                System.IO.File.Delete(filePath);

            try
            {
                using var fileStream = new System.IO.FileStream(
                    filePath,
                    System.IO.FileMode.Create,
                    System.IO.FileAccess.Write);
                fileStream.Write(data, 0, data.Length);
            }
            catch (Exception e)
            {
                _errorMessage = e.Message;
                _logger?.LogError(_errorMessage);
                return null;
            }

            return filePath;
        }

        /// <summary>
        /// Requests an XML info report for a map point, with parcel or building as the point type,
        /// and returns the report id like the other generate methods. Unlike them, it leaves
        /// _errorMessage unchanged when the report list is empty.
        /// </summary>
        private async Task<long?> GenerateInfoAboutPointReportAsync(MapPoint position, bool isParcel)
        {
            long? id = default;

            string id2 = await Task<string>.Factory.StartNew(() =>
            {
                try
                {
                    // Both coordinates are negated and rounded to two decimals before conversion,
                    // e.g. Y = 1043567.456 becomes -1043567.46.
                    decimal y = decimal.Parse(Math.Round(-position.Y, 2).ToString());
                    decimal x = decimal.Parse(Math.Round(-position.X, 2).ToString());
                    MapaTypBoduType type = isParcel ? MapaTypBoduType.parcela : MapaTypBoduType.st_x003F_ba;

                    GenerujSestavuResponseType responseType = _sestavyClient.generujInfoOBodech(new GenerujInfoOBodechRequestType
                    {
                        format = FormatSestavyType.xml,
                        Items1 = new object[] { _reason, _reasonCode },
                        Items1ElementName = new Items1ChoiceType[] { Items1ChoiceType.cisloJednaci, Items1ChoiceType.ucelKod },
                        Items = new object[] { y, x, type },
                        ItemsElementName = new ItemsChoiceType4[] { ItemsChoiceType4.souradniceX, ItemsChoiceType4.souradniceY, ItemsChoiceType4.typBodu }
                    });

                    if (responseType?.reportList != null && responseType.reportList.Any())
                        return responseType.reportList.First().id;
                }
                catch (Exception e)
                {
                    _errorMessage = e.Message;
                    _logger?.LogError(_errorMessage);
                }

                return null;
            });

            if (!string.IsNullOrWhiteSpace(id2) && long.TryParse(id2, out long r))
                id = r;

            return id;
        }

        /// <summary>
        /// For example, WsdpType.Parcel with id 123 gives Parcel_123.pdf under the system temp
        /// path. The same name is used for writing and for the cache lookup, so both stay in step.
        /// </summary>
        private string CreateWsdpReportPdfPath(WsdpType wsdpType, long id)
        {
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"{wsdpType}_{id}.pdf").EvaluateEnvironmentVariables();
        }

        /// <summary>
        /// Returns the cached PDF path only if the file exists and its creation time is within
        /// ReportExpirationMin minutes of now; an older file is deleted and null is returned.
        /// </summary>
        private string FindValidWsdpReportPdf(WsdpType wsdpType, long id)
        {
            var parcelReportFile = CreateWsdpReportPdfPath(wsdpType, id);
            if (!System.IO.File.Exists(parcelReportFile))
                return null;

            if ((DateTime.Now - System.IO.File.GetCreationTime(parcelReportFile)).TotalMinutes <= ReportExpirationMin)
                return parcelReportFile;

            System.IO.File.Delete(parcelReportFile);
            return null;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the path of a PDF report for the parcel, or null on any failure after showing
        /// the error; GenerationCompleted is raised before every return.
        /// </summary>
        public async Task<string> GetParcelPDFReportAsync(long parcelaId)
        {
            // Cleared so a message left by an earlier call is not reported for this one.
            _errorMessage = string.Empty;

            // A cached file is returned directly, and GenerationCompleted carries it as a new one would.
            var path = FindValidWsdpReportPdf(WsdpType.Parcel, parcelaId);
            if (path != null)
            {
                GenerationCompleted?.Invoke(parcelaId, _errorMessage ?? "successful", System.IO.File.ReadAllBytes(path), path);
                return path;
            }

            long? id = await GenerateParcelReportAsync(parcelaId);
            
            if (id == null)
            {
                ShowErrorMessage();
                GenerationCompleted?.Invoke(parcelaId, _errorMessage ?? "successful", null, null);
                return default;
            }

            // Polls up to 10 times with a 100 ms pause: maxCnt-- > 0 passes for 10, 9 ... 1,
            // giving ten checks and about one second of sleeping. The state zpracován or zaúčtován
            // ends the wait, while null or an error state aborts.
            int maxCnt = 10;
            while (maxCnt-- > 0)
            {
                ReportStavType? state = await CheckReportStateAsync(id.Value);
                if (state is ReportStavType.zpracován or ReportStavType.zaúčtován)
                    break;

                if (state == null || new[]
                {
                    ReportStavType.chybapřivytváření,
                    ReportStavType.chybapřizpracování,
                    ReportStavType.zrušen
                }.Contains(state.Value))
                {
                    ShowErrorMessage();
                    _logger?.LogError("Error when generate report");
                    GenerationCompleted?.Invoke(parcelaId, _errorMessage ?? "successful", null, null);
                    return default;
                }

                Thread.Sleep(100);
            }

            // Reached either after a finished state or after ten polls without one; in the latter
            // case the fetch is still attempted. The report is deleted on the server right after
            // fetching, whether or not data came back.
            byte[] data = await GetReportAsync(id.Value);
            await DeleteReportAsync(id.Value);

            if (data == null)
            {
                ShowErrorMessage();
                _logger?.LogError("Error when generate report");
                GenerationCompleted?.Invoke(parcelaId, _errorMessage ?? "successful", null, null);
                return default;
            }

            // If WriteFile fails, the event still carries the downloaded bytes with a null path,
            // and null is returned.
            var filePath = WriteFile(data, WsdpType.Parcel, parcelaId);

            GenerationCompleted?.Invoke(parcelaId, _errorMessage ?? "successful", data, filePath);

            return filePath;
        }

        /// <summary>
        /// Building counterpart of GetParcelPDFReportAsync, with the same cache, polling, fetch,
        /// delete and event order.
        /// </summary>
        public async Task<string> GetBuildingPDFReportAsync(long buildingId)
        {
            _errorMessage = string.Empty;

            var path = FindValidWsdpReportPdf(WsdpType.Building, buildingId);
            if (path != null)
            {
                GenerationCompleted?.Invoke(buildingId, _errorMessage ?? "successful", System.IO.File.ReadAllBytes(path), path);
                return path;
            }

            long? id = await GenerateBuildingReportAsync(buildingId);
            
            if (id == null)
            {
                ShowErrorMessage();
                GenerationCompleted?.Invoke(buildingId, _errorMessage ?? "successful", null, null);
                return default;
            }

            int maxCnt = 10;
            while (maxCnt-- > 0)
            {
                ReportStavType? state = await CheckReportStateAsync(id.Value);
                if (state is ReportStavType.zpracován or ReportStavType.zaúčtován)
                    break;

                if (state == null || new[]
                {
                    ReportStavType.chybapřivytváření,
                    ReportStavType.chybapřizpracování,
                    ReportStavType.zrušen
                }.Contains(state.Value))
                {
                    ShowErrorMessage();
                    _logger?.LogError("Error when generate report");
                    GenerationCompleted?.Invoke(buildingId, _errorMessage ?? "successful", null, null);
                    return default;
                }

                Thread.Sleep(100);
            }

            byte[] data = await GetReportAsync(id.Value);
            await DeleteReportAsync(id.Value);

            if (data == null)
            {
                ShowErrorMessage();
                _logger?.LogError("Error when generate report");
                GenerationCompleted?.Invoke(buildingId, _errorMessage ?? "successful", null, null);
                return default;
            }

            var filePath = WriteFile(data, WsdpType.Building, buildingId);

            GenerationCompleted?.Invoke(buildingId, _errorMessage ?? "successful", data, filePath);

            return filePath;
        }

        /// <summary>
        /// Finds the parcel or building at a map point and returns its id from the XML report, or
        /// -1 if generation, polling or download fails or no id is found. Unlike the PDF methods it
        /// raises no event, and it shows an error only when polling aborts.
        /// </summary>
        public async Task<long> GetParcelOrBuildingIdAsync(MapPoint position, bool isParcel, Action<MapPoint> referencePosition)
        {
            long? id = await GenerateInfoAboutPointReportAsync(position, isParcel);
            if (id == null)
                return -1;

            int maxCnt = 10;
            while (maxCnt-- > 0)
            {
                ReportStavType? state = await CheckReportStateAsync(id.Value);
                if (state is ReportStavType.zpracován or ReportStavType.zaúčtován)
                    break;

                if (state == null || new[]
                {
                    ReportStavType.chybapřivytváření,
                    ReportStavType.chybapřizpracování,
                    ReportStavType.zrušen
                }.Contains(state.Value))
                {
                    ShowErrorMessage();
                    _logger?.LogError("Error when generate report");
                    return -1;
                }

                Thread.Sleep(100);
            }

            byte[] data = await GetReportAsync(id.Value);
            await DeleteReportAsync(id.Value);

            if (data == null)
                return -1;

            // The bytes are decoded with Encoding.Default before LoadXml; malformed XML makes
            // LoadXml throw out of this method.
            string report = System.Text.Encoding.Default.GetString(data);

            XmlDocument reportXml = new XmlDocument();
            reportXml.LoadXml(report);

            // A missing tag gives a null node, so TryParse fails and the callback is skipped; when
            // both coordinates parse, they are converted with CoordinateNormalizer and passed to
            // referencePosition.
            if (double.TryParse(reportXml.GetElementsByTagName("SOURADNICE_X")[0]?.InnerText, out double x) &&
                double.TryParse(reportXml.GetElementsByTagName("SOURADNICE_Y")[0]?.InnerText, out double y))
                referencePosition?.Invoke(CoordinateNormalizer.ConvertToSjtskAsMapPoint(x, y));

            // For a parcel, PAR_ID is tried first; if it is missing or not a number the method
            // falls through to STA_ID, which is the only id read for buildings.
            if (isParcel)
            {
                if (long.TryParse(reportXml.GetElementsByTagName("PAR_ID")[0]?.InnerText, out long parId))
                    return parId;
            }

            if (long.TryParse(reportXml.GetElementsByTagName("STA_ID")[0]?.InnerText, out long staId))
                return staId;

            return -1;
        }

        #endregion
    }
}
