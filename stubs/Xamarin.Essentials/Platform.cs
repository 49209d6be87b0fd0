// Stand-in for Xamarin.Essentials' Android half: the platform hook-up and permissions.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        internal static Activity Activity { get; private set; }
        static readonly Dictionary<int, TaskCompletionSource<PermissionStatus>> requests = new Dictionary<int, TaskCompletionSource<PermissionStatus>>();
        static int nextRequestCode = 24000;

        public static void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            if (requests.Remove(requestCode, out TaskCompletionSource<PermissionStatus> request))
                request.SetResult(grantResults.All(r => r == Android.Content.PM.Permission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        internal static Task<PermissionStatus> RequestAsync(string[] permissions)
        {
            var request = new TaskCompletionSource<PermissionStatus>();
            int code = nextRequestCode++;
            requests[code] = request;
            Activity.RequestPermissions(permissions, code);
            return request.Task;
        }
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();
            public abstract Task<PermissionStatus> RequestAsync();
        }

        public class BasePlatformPermission : BasePermission
        {
            internal virtual string[] RequiredPermissions => new string[0];

            public override Task<PermissionStatus> CheckStatusAsync()
            {
                // This stub checks only the runtime grant; Xamarin.Essentials also throws a
                // PermissionException when a required permission is not declared in the manifest.
                bool granted = RequiredPermissions.All(p => Platform.Activity.CheckSelfPermission(p) == Android.Content.PM.Permission.Granted);
                return Task.FromResult(granted ? PermissionStatus.Granted : PermissionStatus.Denied);
            }

            public override async Task<PermissionStatus> RequestAsync()
            {
                PermissionStatus status = await CheckStatusAsync();
                return status == PermissionStatus.Granted ? status : await Platform.RequestAsync(RequiredPermissions);
            }
        }

        public class LocationWhenInUse : BasePlatformPermission
        {
            internal override string[] RequiredPermissions => new[] {
                Android.Manifest.Permission.AccessCoarseLocation,
                Android.Manifest.Permission.AccessFineLocation };
        }
    }

    public class PermissionException : System.UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message) { }
    }

    public class FeatureNotSupportedException : System.NotSupportedException
    {
    }

    public class FeatureNotEnabledException : System.InvalidOperationException
    {
    }
}
