using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace WELNEVEL.JalnoRio.Properties
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("WELNEVEL.JalnoRio.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        private static string Get(string key)
        {
            return ResourceManager.GetString(key, resourceCulture);
        }

        public static string AgrMapCommonProperties_CenterPointOfOverviewMapX_Description => Get("AgrMapCommonProperties_CenterPointOfOverviewMapX_Description");
        public static string AgrMapCommonProperties_CenterPointOfOverviewMapX_DisplayName => Get("AgrMapCommonProperties_CenterPointOfOverviewMapX_DisplayName");
        public static string AgrMapCommonProperties_CenterPointOfOverviewMapY_Description => Get("AgrMapCommonProperties_CenterPointOfOverviewMapY_Description");
        public static string AgrMapCommonProperties_CenterPointOfOverviewMapY_DisplayName => Get("AgrMapCommonProperties_CenterPointOfOverviewMapY_DisplayName");
        public static string AgrMapCommonProperties_DefaultMapExtent_Description => Get("AgrMapCommonProperties_DefaultMapExtent_Description");
        public static string AgrMapCommonProperties_DefaultMapExtent_DisplayName => Get("AgrMapCommonProperties_DefaultMapExtent_DisplayName");
        public static string AgrMapCommonProperties_DrawExtent_Description => Get("AgrMapCommonProperties_DrawExtent_Description");
        public static string AgrMapCommonProperties_DrawExtent_DisplayName => Get("AgrMapCommonProperties_DrawExtent_DisplayName");
        public static string AgrMapCommonProperties_EnableOpacityRightPanel_Description => Get("AgrMapCommonProperties_EnableOpacityRightPanel_Description");
        public static string AgrMapCommonProperties_EnableOpacityRightPanel_DisplayName => Get("AgrMapCommonProperties_EnableOpacityRightPanel_DisplayName");
        public static string AgrMapCommonProperties_IsActiveClustering_Description => Get("AgrMapCommonProperties_IsActiveClustering_Description");
        public static string AgrMapCommonProperties_IsActiveClustering_DisplayName => Get("AgrMapCommonProperties_IsActiveClustering_DisplayName");
        public static string AgrMapCommonProperties_IsDelayedOverviewMap_Description => Get("AgrMapCommonProperties_IsDelayedOverviewMap_Description");
        public static string AgrMapCommonProperties_IsDelayedOverviewMap_DisplayName => Get("AgrMapCommonProperties_IsDelayedOverviewMap_DisplayName");
        public static string AgrMapCommonProperties_IsDisplayOverviewMap_Description => Get("AgrMapCommonProperties_IsDisplayOverviewMap_Description");
        public static string AgrMapCommonProperties_IsDisplayOverviewMap_DisplayName => Get("AgrMapCommonProperties_IsDisplayOverviewMap_DisplayName");
        public static string AgrMapCommonProperties_IsStatic_Description => Get("AgrMapCommonProperties_IsStatic_Description");
        public static string AgrMapCommonProperties_IsStatic_DisplayName => Get("AgrMapCommonProperties_IsStatic_DisplayName");
        public static string AgrMapCommonProperties_IsUseCache_Description => Get("AgrMapCommonProperties_IsUseCache_Description");
        public static string AgrMapCommonProperties_IsUseCache_DisplayName => Get("AgrMapCommonProperties_IsUseCache_DisplayName");
        public static string AgrMapCommonProperties_LeftPanelState_Description => Get("AgrMapCommonProperties_LeftPanelState_Description");
        public static string AgrMapCommonProperties_LeftPanelState_DisplayName => Get("AgrMapCommonProperties_LeftPanelState_DisplayName");
        public static string AgrMapCommonProperties_LimitScale_Description => Get("AgrMapCommonProperties_LimitScale_Description");
        public static string AgrMapCommonProperties_LimitScale_DisplayName => Get("AgrMapCommonProperties_LimitScale_DisplayName");
        public static string AgrMapCommonProperties_MapCategory => Get("AgrMapCommonProperties_MapCategory");
        public static string AgrMapCommonProperties_MaxScale_Description => Get("AgrMapCommonProperties_MaxScale_Description");
        public static string AgrMapCommonProperties_MaxScale_DisplayName => Get("AgrMapCommonProperties_MaxScale_DisplayName");
        public static string AgrMapCommonProperties_MeasuresVisible_Description => Get("AgrMapCommonProperties_MeasuresVisible_Description");
        public static string AgrMapCommonProperties_MeasuresVisible_DisplayName => Get("AgrMapCommonProperties_MeasuresVisible_DisplayName");
        public static string AgrMapCommonProperties_MinScale_Description => Get("AgrMapCommonProperties_MinScale_Description");
        public static string AgrMapCommonProperties_MinScale_DisplayName => Get("AgrMapCommonProperties_MinScale_DisplayName");
        public static string AgrMapCommonProperties_NotificationCategory => Get("AgrMapCommonProperties_NotificationCategory");
        public static string AgrMapCommonProperties_OutOfCZNotification_Description => Get("AgrMapCommonProperties_OutOfCZNotification_Description");
        public static string AgrMapCommonProperties_OutOfCZNotification_DisplayName => Get("AgrMapCommonProperties_OutOfCZNotification_DisplayName");
        public static string AgrMapCommonProperties_OverviewMapCategory => Get("AgrMapCommonProperties_OverviewMapCategory");
        public static string AgrMapCommonProperties_OverviewMapHeight_Description => Get("AgrMapCommonProperties_OverviewMapHeight_Description");
        public static string AgrMapCommonProperties_OverviewMapHeight_DisplayName => Get("AgrMapCommonProperties_OverviewMapHeight_DisplayName");
        public static string AgrMapCommonProperties_OverviewMapWidth_Description => Get("AgrMapCommonProperties_OverviewMapWidth_Description");
        public static string AgrMapCommonProperties_OverviewMapWidth_DisplayName => Get("AgrMapCommonProperties_OverviewMapWidth_DisplayName");
        public static string AgrMapCommonProperties_PanDuration_Description => Get("AgrMapCommonProperties_PanDuration_Description");
        public static string AgrMapCommonProperties_PanDuration_DisplayName => Get("AgrMapCommonProperties_PanDuration_DisplayName");
        public static string AgrMapCommonProperties_PredefMapScales_Description => Get("AgrMapCommonProperties_PredefMapScales_Description");
        public static string AgrMapCommonProperties_PredefMapScales_DisplayName => Get("AgrMapCommonProperties_PredefMapScales_DisplayName");
        public static string AgrMapCommonProperties_ScaleFactor_Description => Get("AgrMapCommonProperties_ScaleFactor_Description");
        public static string AgrMapCommonProperties_ScaleFactor_DisplayName => Get("AgrMapCommonProperties_ScaleFactor_DisplayName");
        public static string AgrMapCommonProperties_ShowRefreshLayersButton_Description => Get("AgrMapCommonProperties_ShowRefreshLayersButton_Description");
        public static string AgrMapCommonProperties_ShowRefreshLayersButton_DisplayName => Get("AgrMapCommonProperties_ShowRefreshLayersButton_DisplayName");
        public static string AgrMapCommonProperties_ShowZoomInButton_Description => Get("AgrMapCommonProperties_ShowZoomInButton_Description");
        public static string AgrMapCommonProperties_ShowZoomInButton_DisplayName => Get("AgrMapCommonProperties_ShowZoomInButton_DisplayName");
        public static string AgrMapCommonProperties_SnapToScale_Description => Get("AgrMapCommonProperties_SnapToScale_Description");
        public static string AgrMapCommonProperties_SnapToScale_DisplayName => Get("AgrMapCommonProperties_SnapToScale_DisplayName");
        public static string AgrMapCommonProperties_SnapToScaleOverviewMap_Description => Get("AgrMapCommonProperties_SnapToScaleOverviewMap_Description");
        public static string AgrMapCommonProperties_SnapToScaleOverviewMap_DisplayName => Get("AgrMapCommonProperties_SnapToScaleOverviewMap_DisplayName");
        public static string AgrMapCommonProperties_ToolsCategory => Get("AgrMapCommonProperties_ToolsCategory");
        public static string AgrMapCommonProperties_ZoomDuration_Description => Get("AgrMapCommonProperties_ZoomDuration_Description");
        public static string AgrMapCommonProperties_ZoomDuration_DisplayName => Get("AgrMapCommonProperties_ZoomDuration_DisplayName");
        public static string JalnoRio_Clustering_Shortcut_HelpText => Get("JalnoRio_Clustering_Shortcut_HelpText");
        public static string JalnoRio_Title => Get("JalnoRio_Title");
        public static string JalnoRio_ZoomTo_OutCzExtent_Notification_Caption => Get("JalnoRio_ZoomTo_OutCzExtent_Notification_Caption");
        public static string JalnoRio_ZoomTo_OutCzExtent_Notification_Text => Get("JalnoRio_ZoomTo_OutCzExtent_Notification_Text");
        public static string ClearIECacheRibbonButton_QuestionMB_Caption => Get("ClearIECacheRibbonButton_QuestionMB_Caption");
        public static string ClearIECacheRibbonButton_QuestionMB_Text => Get("ClearIECacheRibbonButton_QuestionMB_Text");
        public static string ClearIECacheRibbonButton_ScreenTip_Description => Get("ClearIECacheRibbonButton_ScreenTip_Description");
        public static string ClearIECacheRibbonButton_ScreenTip_Title => Get("ClearIECacheRibbonButton_ScreenTip_Title");
        public static string ClearIECacheRibbonButton_Text => Get("ClearIECacheRibbonButton_Text");
        public static string ClusteringToggleRibbontButton_Content => Get("ClusteringToggleRibbontButton_Content");
        public static string ClusteringToggleRibbontButton_ScreenTip_Title => Get("ClusteringToggleRibbontButton_ScreenTip_Title");
        public static string Enum_LeftPanelState_Compact => Get("Enum_LeftPanelState_Compact");
        public static string Enum_LeftPanelState_None => Get("Enum_LeftPanelState_None");
        public static string Enum_LeftPanelState_Normal => Get("Enum_LeftPanelState_Normal");
        public static string ExportMapDropDownRibbonButton_ExportToClipBoard_Header => Get("ExportMapDropDownRibbonButton_ExportToClipBoard_Header");
        public static string ExportMapDropDownRibbonButton_ExportToClipBoard_ToolTip => Get("ExportMapDropDownRibbonButton_ExportToClipBoard_ToolTip");
        public static string ExportMapDropDownRibbonButton_ExportToImage_Header => Get("ExportMapDropDownRibbonButton_ExportToImage_Header");
        public static string ExportMapDropDownRibbonButton_ExportToImage_ToolTip => Get("ExportMapDropDownRibbonButton_ExportToImage_ToolTip");
        public static string ExportMapDropDownRibbonButton_ExportToPdf_Header => Get("ExportMapDropDownRibbonButton_ExportToPdf_Header");
        public static string ExportMapDropDownRibbonButton_ExportToPdf_ToolTip => Get("ExportMapDropDownRibbonButton_ExportToPdf_ToolTip");
        public static string ExportMapDropDownRibbonButton_ScreenTip_Description => Get("ExportMapDropDownRibbonButton_ScreenTip_Description");
        public static string ExportMapDropDownRibbonButton_ScreenTip_Title => Get("ExportMapDropDownRibbonButton_ScreenTip_Title");
        public static string ExportMapDropDownRibbonButton_Text => Get("ExportMapDropDownRibbonButton_Text");
        public static string MapNavigationRibbonToggleButton_ScreenTip_Description => Get("MapNavigationRibbonToggleButton_ScreenTip_Description");
        public static string MapNavigationRibbonToggleButton_ScreenTip_Title => Get("MapNavigationRibbonToggleButton_ScreenTip_Title");
        public static string MapNavigationRibbonToggleButton_Text => Get("MapNavigationRibbonToggleButton_Text");
        public static string MapRibbonGroup_Header => Get("MapRibbonGroup_Header");
        public static string MapWindow_Description => Get("MapWindow_Description");
        public static string MapWindow_DisplayOverviewMap_Shortcut_HelpText => Get("MapWindow_DisplayOverviewMap_Shortcut_HelpText");
        public static string MapWindow_LeftBottonPanelStackPanel_LockSnappingButton_ToolTip => Get("MapWindow_LeftBottonPanelStackPanel_LockSnappingButton_ToolTip");
        public static string MapWindow_LeftBottonPanelStackPanel_MapExtentGoLeft_ToolTip => Get("MapWindow_LeftBottonPanelStackPanel_MapExtentGoLeft_ToolTip");
        public static string MapWindow_LeftBottonPanelStackPanel_MapExtentGoRight_ToolTip => Get("MapWindow_LeftBottonPanelStackPanel_MapExtentGoRight_ToolTip");
        public static string MapWindow_LeftBottonPanelStackPanel_MapScaleComboBox_ToolTip => Get("MapWindow_LeftBottonPanelStackPanel_MapScaleComboBox_ToolTip");
        public static string MapWindow_LeftPanelMainGrid_TextBlock_Text => Get("MapWindow_LeftPanelMainGrid_TextBlock_Text");
        public static string MapWindow_MapBusyIndicator_BusyContent => Get("MapWindow_MapBusyIndicator_BusyContent");
        public static string MapWindow_OverViewMapGrid_TextBlock_Text => Get("MapWindow_OverViewMapGrid_TextBlock_Text");
        public static string MapWindow_Title => Get("MapWindow_Title");
        public static string MeasureDropDownButton_AreaMeasureToolMit_Header => Get("MeasureDropDownButton_AreaMeasureToolMit_Header");
        public static string MeasureDropDownButton_AreaMeasureToolMit_ToolTip => Get("MeasureDropDownButton_AreaMeasureToolMit_ToolTip");
        public static string MeasureDropDownButton_CircleMeasureToolMit_Header => Get("MeasureDropDownButton_CircleMeasureToolMit_Header");
        public static string MeasureDropDownButton_CircleMeasureToolMit_ToolTip => Get("MeasureDropDownButton_CircleMeasureToolMit_ToolTip");
        public static string MeasureDropDownButton_LineMeasureToolMit_Header => Get("MeasureDropDownButton_LineMeasureToolMit_Header");
        public static string MeasureDropDownButton_LineMeasureToolMit_ToolTip => Get("MeasureDropDownButton_LineMeasureToolMit_ToolTip");
        public static string MeasureDropDownButton_ScreenTip_Description => Get("MeasureDropDownButton_ScreenTip_Description");
        public static string MeasureDropDownButton_ScreenTip_Title => Get("MeasureDropDownButton_ScreenTip_Title");
        public static string MeasureDropDownButton_Text => Get("MeasureDropDownButton_Text");
        public static string OverviewMapRibbonToggleButton_ScreenTip_Description => Get("OverviewMapRibbonToggleButton_ScreenTip_Description");
        public static string OverviewMapRibbonToggleButton_ScreenTip_Title => Get("OverviewMapRibbonToggleButton_ScreenTip_Title");
        public static string OverviewMapRibbonToggleButton_Text => Get("OverviewMapRibbonToggleButton_Text");
        public static string RefreshRibbonButton_RefreshRibbonButton_ScreenTip_Description => Get("RefreshRibbonButton_RefreshRibbonButton_ScreenTip_Description");
        public static string RefreshRibbonButton_ScreenTip_Title => Get("RefreshRibbonButton_ScreenTip_Title");
        public static string RefreshRibbonButton_Text => Get("RefreshRibbonButton_Text");
        public static string ScaleLineToggleRibbonButton_ScreenTip_Description => Get("ScaleLineToggleRibbonButton_ScreenTip_Description");
        public static string ScaleLineToggleRibbonButton_ScreenTip_Title => Get("ScaleLineToggleRibbonButton_ScreenTip_Title");
        public static string ScaleLineToggleRibbonButton_Text => Get("ScaleLineToggleRibbonButton_Text");

        public static System.Drawing.Bitmap zoom_tool
        {
            get
            {
                return (System.Drawing.Bitmap)ResourceManager.GetObject("zoom_tool", resourceCulture);
            }
        }

        public static string ZoomInRibbonToggleButton_ScreenTip_Description => Get("ZoomInRibbonToggleButton_ScreenTip_Description");
        public static string ZoomInRibbonToggleButton_ScreenTip_Title => Get("ZoomInRibbonToggleButton_ScreenTip_Title");
        public static string ZoomInRibbonToggleButton_Text => Get("ZoomInRibbonToggleButton_Text");
    }
}
