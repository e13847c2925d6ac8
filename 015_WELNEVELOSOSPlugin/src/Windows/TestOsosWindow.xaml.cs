/*
 * Checks the plugin's configured endpoints from a window that is its own data context. The test
 * command runs a SOAP isAlive call on NisDvUrl, then REST GETs on SosUrl and SosVersionUrl, and
 * asks the user whether to go on after either of the first two fails. Each step appends to
 * ResultString, and bound properties raise PropertyChanged so the view follows the run.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;
using WELNEVEL.Commons.Utils.WPF;
using TelerikUtils.PredefinedDialogs;

namespace WELNEVEL.OSOSPlugin.Windows
{
	/// <summary>
	///     Interaction logic for TestOsosWindow.xaml.
	/// </summary>
	public partial class TestOsosWindow : INotifyPropertyChanged
	{
		/// <summary>
		/// Both indicators start Collapsed, so neither shows before the first run; after a run the
		/// unused one becomes Hidden rather than Collapsed.
		/// </summary>
		private Visibility _notOkVisible = Visibility.Collapsed;
		private Visibility _okVisible = Visibility.Collapsed;

		private bool _testing;
		private readonly OSOSPluginProperties _properties;
		private ICommand _testCmd;
		private string _resultString;

		/// <summary>
		///     Gets or sets a value indicating whether ok is visible.
		/// </summary>
		/// <value>The visibility of the ok indicator.</value>
		public Visibility OkVisible
		{
			get => _okVisible;
			set
			{
				_okVisible = value;
				PropertyChanged.Raise(() => OkVisible);
			}
		}

		/// <summary>
		///     Gets or sets a value indicating whether [not ok visible].
		/// </summary>
		/// <value>The visibility of the not ok indicator.</value>
		public Visibility NotOkVisible
		{
			get => _notOkVisible;
			set
			{
				_notOkVisible = value;
				PropertyChanged.Raise(() => NotOkVisible);
			}
		}

		/// <summary>
		/// True only while TestImpl runs; its finally block clears it even on early return or
		/// exception.
		/// </summary>
		public bool Testing
		{
			get => _testing;
			set
			{
				_testing = value;
				PropertyChanged.Raise(() => Testing);
			}
		}

		public string ResultString
		{
			get => _resultString;
			set
			{
				_resultString = value;
				PropertyChanged.Raise(() => ResultString);
			}
		}

		public ICommand TestCmd
		{
			// Created on first access and then reused; the command parameter is ignored.
			get { return _testCmd ??= new RelayCommand(param => TestImpl()); }
		}

		/// <summary>Initializes a new instance of the <see cref="TestOsosWindow" /> class.</summary>
		/// <param name="properties">The properties.</param>
		public TestOsosWindow(OSOSPluginProperties properties)
		{
			_properties = properties;
			InitializeComponent();
			DataContext = this;
		}

		/// <summary>
		/// All three checks must pass for success; a missing DatovaVeta URL, answering no or an
		/// exception leaves testAll false, so the finally block shows the not-ok indicator.
		/// </summary>
		private async void TestImpl()
		{
			// Clears the previous run's output and indicators, because the test steps append to
			// ResultString rather than replace it.
			ResultString = string.Empty;
			OkVisible = Visibility.Collapsed;
			NotOkVisible = Visibility.Collapsed;
			Testing = true;
			var testAll = false;
			try
			{
				if (string.IsNullOrEmpty(_properties?.NisDvUrl))
				{
					ResultString = "Není nastaven endpoint pro DatovaVetaService";
					return;
				}

				var testDv = await TestSoapDv();
				if (!testDv)
				{
					// A failed step alone does not end the run; only answering no to this question
					// stops it.
					if (!RadWindowHelper.ShowQuestionMB("Pokračovat dalším testem ?", "OSOS"))
					{
						return;
					}
				}

				var testSos1 = await TestRest(_properties.SosUrl + "?mu=123");
				if (!testSos1)
				{
					if (!RadWindowHelper.ShowQuestionMB("Pokračovat dalším testem ?", "OSOS"))
					{
						return;
					}
				}

				var testSos2 = await TestRest(_properties.SosVersionUrl + "?mu=123");
				testAll = testDv && testSos1 && testSos2;
			}
			catch (Exception ex)
			{
				ResultString = "Error:" + ex.Message;
			}
			finally
			{
				Testing = false;
				OkVisible = testAll
					? Visibility.Visible
					: Visibility.Hidden;
				NotOkVisible = !testAll
					? Visibility.Visible
					: Visibility.Hidden;
			}
		}

		private async Task<bool> TestSoapDv()
		{
			ResultString += @"Test SOAP endpointu:" + $@"{_properties?.NisDvUrl}";
			var client = new NisDatovaVetaClient(new BasicHttpBinding(), new EndpointAddress(_properties?.NisDvUrl));

			try
			{
				var request = new AliveRequest
				{
					senderId = _properties?.IdOdesilatel,
				};
				// Any exception from the isAlive call is written to ResultString and turned into
				// false instead of reaching TestImpl.
				var resp = await client.isAliveAsync(request);
				ResultString += $"\n{resp} OK";
				return true;
			}
			catch (Exception ex)
			{
				ResultString += "\nChyba při test Alive IPL:\n" + ex.Message;
				return false;
			}
		}

		private async Task<bool> TestRest(string url)
		{
			try
			{
				ResultString += "\n\nTest REST endpointu:" + $"{url}";

				var handler = new HttpClientHandler
				{
					UseDefaultCredentials = true
				};
				var client = new HttpClient(handler);
				// Requests wait at most 10 seconds; a timeout surfaces as an exception caught
				// below.
				client.Timeout = new TimeSpan(0, 0, 10);
				var response = await client.GetAsync(url);
				if (response != null)
				{
					// Both 200 and 404 count as success, so a reachable server passes even if it
					// rejects the query; any other status returns false without a message.
					if (response.StatusCode == HttpStatusCode.OK)
					{
						return true;
					}
					else if (response.StatusCode == HttpStatusCode.NotFound)
					{
						return true;
					}
				}
			}
			catch (WebException wex)
			{
				if (wex.Response != null && (wex.Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound)
				{
					ResultString += "\nVýsledek OK";
					return true;
				}

				ResultString += "\nChyba při test REST metody:\n" + wex.Message;
			}
			catch (Exception ex)
			{
				ResultString += "\nChyba při test REST metody:\n" + ex.Message;
			}

			return false;
		}


		/// <summary>Occurs when a property value changes.</summary>
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
