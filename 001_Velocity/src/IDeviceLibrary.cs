/// <summary>
/// A platform hook that shared code calls to close the running app.
/// </summary>
public interface IDeviceLibrary
{
    void CloseApplication();
}
