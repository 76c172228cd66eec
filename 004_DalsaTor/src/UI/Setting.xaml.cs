/*
 * Shows a location toggle set from AppConfig and writes each change back to AppConfig, saving it
 * at once.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using DalsaTor.UI.Controls;
using Files;

namespace DalsaTor.UI
{
    public partial class Setting : BasePage
    {
        public Setting()
        {
            InitializeComponent();
            PhonePageExtras(this);
            // The toggle starts from the stored setting.
            LocationSetting.IsChecked = AppConfig.IsLocationOn;
        }

        private void LocationSetting_Checked(object sender, RoutedEventArgs e)
        {
            ToggleSwitch toggleSwitch = sender as ToggleSwitch;
            // Both handlers copy the toggle's current value rather than a fixed true or false,
            // then persist it with SaveAppConfigExt.
            AppConfig.IsLocationOn = toggleSwitch.IsChecked.Value;
            AppConfig.SaveAppConfigExt();
        }

        private void LocationSetting_Unchecked(object sender, RoutedEventArgs e)
        {
            ToggleSwitch toggleSwitch = sender as ToggleSwitch;
            AppConfig.IsLocationOn = toggleSwitch.IsChecked.Value;
            AppConfig.SaveAppConfigExt();
        }

    }
}
