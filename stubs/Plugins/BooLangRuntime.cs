// Stand-in for the Boo.Lang.Runtime namespace that EntityGetting.cs imports (Unity's Boo runtime, not available here); nothing from it is used.
namespace Boo.Lang.Runtime {
}
