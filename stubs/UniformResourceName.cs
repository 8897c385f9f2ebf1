/*
 * Stand-in for the maker's UniformResourceName library, which no registry serves: a URN built
 * from its namespace-specific string, and a namespace identifier, with only the members that the
 * library's files call.
 */
namespace UniformResourceName;

public sealed record Urn(string NamespaceSpecificString)
{
    public static Urn FromNss(string namespaceSpecificString) => new(namespaceSpecificString);
}

public sealed record Nid(string Value);
