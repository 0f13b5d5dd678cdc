// Stand-in for the RAConnection CA client: TestCon (connection test of a server and the systems behind it).
namespace RAConnection.CA.TestCon;

public class TestConReq
{
    public List<string> TestedSystems { get; set; } = new();
}

public enum MessageNode
{
    MPSV
}
