/// <summary>
/// Whatever deals damage; told when a hit of its own kills the target.
/// </summary>
public interface IDamageSender {
	void OnKilled(Damagable target);
}
