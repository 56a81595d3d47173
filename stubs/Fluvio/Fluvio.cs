// Stand-in of the Fluvio fluid package: DualContour only names its namespace.
namespace Fluvio
{
}
