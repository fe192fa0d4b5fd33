namespace Dvs.Comm
{
    /// <summary>
    /// The Dvs.Comm namespace contains all Dvs communication related classes
    /// </summary>
    internal class NamespaceDoc
    {
    }
}
