// Marks what RespawnManager may bring back (CollectableITEM).
public interface IRespawnable
{
}
