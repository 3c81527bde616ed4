namespace Evtetix.Ixvevio.Barcode.Configuration.BaseClasses
{
    /// <summary>
    /// The namespace documentation class.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGenerated]
    class NamespaceDoc
    {
    }
}
