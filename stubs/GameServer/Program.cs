// Stand-in for the game server (placeholder until written).
public static class Program { public static void Main(string[] args) { } }
