/// <summary>
/// GameController's hash handler; nothing is hashed yet.
/// </summary>
public class HashHandler
{
}
