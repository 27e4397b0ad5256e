// Stand-in for Garroren's Android permission library: every permission is already granted here.
namespace Garroren.Libs.Android
{
    public class PermissionData
    {
        public bool granted;
    }

    public class Permissions
    {
        public static readonly Permissions Instance = new Permissions();

        public void CheckPermission(string permission, CheckResultDelegate callback)
        {
            // Reports granted at once, whatever the permission name, without asking Android.
            callback(permission, true);
        }

        /// <summary>A granted permission needs no rationale.</summary>
        public void CheckRationale(string permission, CheckResultDelegate callback)
        {
            callback(permission, false);
        }

        public void RequestPermissions(string[] permissions, int requestCode, RequestResultDelegate callback)
        {
            var datas = new PermissionData[permissions.Length];
            for (var i = 0; i < datas.Length; i++)
            {
                datas[i] = new PermissionData { granted = true };
            }
            callback(datas);
        }
    }
}
