// Stand-in for the Mad2dTools plug-in, which is not here: final.cs imports its namespace and uses
// nothing in it.
namespace Mad2dTools { }
