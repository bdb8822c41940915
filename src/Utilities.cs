// The game's own utilities namespace, which StorePanel imports.
namespace Assets.Scripts.Utilities
{
}
