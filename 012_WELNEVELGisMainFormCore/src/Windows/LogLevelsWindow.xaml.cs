/*
 * Lets the user choose the lowest level written by the NLog rule that targets "app-file" and
 * applies the choice at run time. The constructor reads the rule's current levels to preselect a
 * level and display them. OK rewrites the rule and reconfigures existing loggers, while Storno
 * only closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using NLog;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using WELNEVEL.Commons.Extensions.PropertyChangedExtensions;

namespace WELNEVEL.GisMainFormCore.Windows
{
    public partial class LogLevelsWindow : INotifyPropertyChanged
    {
        private LogLevel _selectedLogLevel;

        /// <summary>
        /// The choices run from most to least severe. Fatal is not offered because it stays enabled
        /// whatever is chosen.
        /// </summary>
        public List<LogLevel> LogLevels => new()
        {
			LogLevel.Error,
			LogLevel.Warn,
            LogLevel.Info,
			LogLevel.Debug,
			LogLevel.Trace,
        };

        public LogLevel SelectedLogLevel
        {
            get => _selectedLogLevel;
            set
            {
                _selectedLogLevel = value;
                PropertyChanged.Raise(() => SelectedLogLevel);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _actualLevels;

        public string ActualLevels
        {
            get => _actualLevels;
            set
            {
                _actualLevels = value;
                PropertyChanged.Raise(() => ActualLevels);
            }
        }

		public LogLevelsWindow()
        {
            InitializeComponent();
	        DataContext = this;
	        var config = LogManager.Configuration.LoggingRules.FirstOrDefault(rule => rule.Targets.Any(x => x.Name == "app-file"));
            // NLog lists a rule's enabled levels from lowest to highest, so the first one is the
            // current minimum. With no matching rule the selection stays null.
            SelectedLogLevel = config?.Levels.FirstOrDefault();
            if (config?.Levels != null)
            {
                ActualLevels = string.Join(", ", config?.Levels);
            }
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            var loggingRule = LogManager.Configuration.LoggingRules.FirstOrDefault(rule => rule.Targets.Any(x => x.Name == "app-file"));
            if (loggingRule != null)
            {
				// Levels below Error are switched off first, then the range from the chosen level
				// up to Fatal is switched on. For example, choosing Info leaves Info, Warn, Error
				// and Fatal enabled and Trace and Debug off.
				loggingRule.DisableLoggingForLevel(LogLevel.Trace);
                loggingRule.DisableLoggingForLevel(LogLevel.Debug);
				loggingRule.DisableLoggingForLevel(LogLevel.Info);
                loggingRule.DisableLoggingForLevel(LogLevel.Warn);
				loggingRule.EnableLoggingForLevels(SelectedLogLevel, LogLevel.Fatal);
                if (loggingRule.Levels != null)
                {
                    ActualLevels = string.Join(", ", loggingRule.Levels);
                }
                // Applies the changed rule to loggers that were already created.
                LogManager.ReconfigExistingLoggers();
            }
            Close();
        }

        private void Storno_OnClick(object sender, RoutedEventArgs e) => Close();
    }
}
