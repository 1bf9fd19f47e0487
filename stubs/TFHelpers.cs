// Stand-in for the TFHelpers library: the scripts only name its namespace.
namespace TFHelpers
{
}
