// Stand-in for the namespace UnityEngine.UI, which three scripts import and use nothing from.
namespace UnityEngine.UI
{
}
