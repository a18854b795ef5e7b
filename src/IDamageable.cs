using UnityEngine;

public interface IDamageable {
	void Damage(float amount, Vector3 hitPos, bool useHit, Vector3 lookAt);
}
