/// <summary>
/// The IXVEVIO.Barcode namespace provides classes to create, set and manage barcode configurations for decoding.
/// </summary>
namespace Evtetix.Ixvevio.Barcode
{
	/// <summary>
	/// Empty class that only carries the namespace documentation comment.
	/// </summary>
	class NamespaceDoc
	{
	}
}
