// Stand-in for the Windows Script Host COM type library: only the interfaces the plug-in names. There is no
// COM object behind them here, so creating the shell object fails and no shortcut can be made or saved.
namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string TargetPath { get; set; }
        void Save();
    }

    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }
}
