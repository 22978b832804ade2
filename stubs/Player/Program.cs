// Stand-in for the Unity player (placeholder until written).
public static class Program { public static void Main(string[] args) { } }
