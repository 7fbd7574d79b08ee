// Stand-in for the SimpleJSON library (SimpleJSON): the game only imports the namespace.
namespace SimpleJSON
{
    internal class JSONNode { }
}
