// Stand-in for Boo's runtime library Boo.Lang.Runtime, which GameController imports and does not call.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
    }
}
