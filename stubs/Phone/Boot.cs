// The stand-in phone's entry point, compiled into the app: starts the phone with the app installed.
namespace Phone
{
    static class Boot
    {
        static int Main() => Device.Run(typeof(Boot).Assembly);
    }
}
