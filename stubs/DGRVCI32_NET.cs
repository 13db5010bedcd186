// Stand-in for DGRVCI32_NET, the adapter maker's .NET wrapper assembly. DataRead.cs imports the
// namespace and calls nothing of it, so the namespace alone is enough here.
namespace DGRVCI32_NET
{
}
