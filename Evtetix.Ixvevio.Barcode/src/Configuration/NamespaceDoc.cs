namespace Evtetix.Ixvevio.Barcode.Configuration
{
    /// <summary>
    /// The namespace documentation class.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGenerated]
    class NamespaceDoc
    {
    }
}
