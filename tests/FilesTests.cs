using System.IO.IsolatedStorage;
using Files;
using Xunit;

public class FilesTests
{
    [Fact]
    public void AppConfigSaveThenLoadStartsAtMainPage()
    {
        IsolatedStorageSettings.ApplicationSettings.Remove("AppConfigKey");
        AppConfig.StartPage = "/UI/UserGuide.xaml";
        AppConfig.UserName = "zhang";
        AppConfig.SaveAppConfig();
        AppConfig.UserName = "";
        AppConfig.LoadAppConfig();
        Assert.Equal("/MainPage.xaml", AppConfig.StartPage);
        Assert.Equal("zhang", AppConfig.UserName);
        Assert.False(AppConfig.IsFirstInApp);
    }
}
