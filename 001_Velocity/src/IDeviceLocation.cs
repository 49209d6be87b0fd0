/*
 * Platform GPS abstraction: start, stop, check state, read heading.
 */
using System.Numerics;

//For the GPS
public interface IDeviceLocation
{
    void StartServices();
    void StopServices();
    bool IsStarted();

    double? GetHeading(ref Vector3 uteslas);
}
