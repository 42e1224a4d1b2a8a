/*
 * Describes a level: how long it lasts, whether enemies may appear, and which tunnel, obstacle and
 * weapon prefabs it may use. It also builds object pools from those prefabs. Each Build method
 * clones every allowed prefab once and then pads the pool up to minElements, using round-robin for
 * obstacles and a random pick for tunnels. Every clone is moved to z = -300, tagged with this
 * level as its owner, and counted in ownedObstacles or ownedTunnels. The Full methods compare a
 * pool's current size with that count. The Destroy methods destroy the pooled objects and null the
 * list so a later Build runs again. Unity_Deserialize restores the fields in a fixed order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Level : IUnitySerializable {
	public float	lifeTime;
	public bool		allowEnemies = true;
	
	public Tunnel[]		allowedTunnels;
	public Obstacle[]	allowedObstacles;
	public Weapon[]		allowedWeapons;
	
	[HideInInspector]
	public List<Obstacle>	obstaclePool;
	[HideInInspector]
	public List<Tunnel>		tunnelsPool;
	  
	public int ownedObstacles;
	public int ownedTunnels;
	
	public Level(){}
	
	/// <summary>
	/// Does nothing once a pool exists, so a rebuild needs DestroyObstaclePool first.
	/// allowedObstacles must not be null.
	/// </summary>
	public void BuildObstaclePool(int minElements) {
		if (obstaclePool != null)
			return;
		
		/* Initialize */
		obstaclePool = new List<Obstacle>(minElements);
		
		// Every allowed prefab is cloned once whatever minElements is, so the pool can end up
		// larger than minElements.
		for (int i = 0; i < allowedObstacles.Length; ++i) {
			Vector3 pos = allowedObstacles[i].transform.position;
			// Clones keep the prefab's x, y and rotation but are placed at z = -300 instead of the
			// prefab's depth.
			pos.z = -300.0f;
			
			obstaclePool.Add(
				GameObject.Instantiate(
					allowedObstacles[i],
					pos,
					allowedObstacles[i].transform.rotation
				) as Obstacle
			);
			
			obstaclePool[obstaclePool.Count - 1].ownerLevel = this;
		}
		
		
		// Padding cycles through the prefabs. For example, with prefabs A, B, C and minElements 7,
		// the first loop adds A, B, C and this loop adds A, B, C, A. An empty allowedObstacles
		// with minElements above 0 throws at allowedObstacles[0].
		if (obstaclePool.Count < minElements) {
			int j = 0;
			for (int i = obstaclePool.Count; i < minElements; ++i) {
				Vector3 pos = allowedObstacles[j].transform.position;
				pos.z = -300.0f;
				
				obstaclePool.Add(
					GameObject.Instantiate(
						allowedObstacles[j],
						pos,
						allowedObstacles[j].transform.rotation
					) as Obstacle
				);
				
				obstaclePool[obstaclePool.Count - 1].ownerLevel = this;
				
				++j;
				if (j == allowedObstacles.Length)
					j = 0;
			}
		}
		// This count is the reference FullObstaclesPool compares against.
		ownedObstacles = obstaclePool.Count;
	}

	public void BuildTunnelPool(int minElements) {
		if (tunnelsPool != null)
			return;
		
		/* Initialize */
		tunnelsPool = new List<Tunnel>(minElements);
		
		Tunnel t;
		// Like the obstacle pool, one clone is made per allowed tunnel prefab before any padding.
		for (int i = 0; i < allowedTunnels.Length; ++i) {
			t = allowedTunnels[i];
			Vector3 pos = t.transform.position;
			pos.z = -300.0f;
			
			tunnelsPool.Add(
				GameObject.Instantiate(
					t,
					pos,
					t.transform.rotation
				) as Tunnel
			);
			
			tunnelsPool[tunnelsPool.Count - 1].ownerLevel = this;
		}
		if (tunnelsPool.Count < minElements) {
			for (int i = tunnelsPool.Count; i < minElements; ++i) {
				// The int overload of Random.Range excludes its upper bound, so the index stays
				// inside the array whenever it has at least one entry.
				t = allowedTunnels[Random.Range(0, allowedTunnels.Length)];
				Vector3 pos = t.transform.position;
				pos.z = -300.0f;
				
				tunnelsPool.Add(
					GameObject.Instantiate(
						t,
						pos,
						t.transform.rotation
					) as Tunnel
				);
			
				tunnelsPool[tunnelsPool.Count - 1].ownerLevel = this;
			}
		}
		// This count is the reference FullTunnelsPool compares against.
		ownedTunnels = tunnelsPool.Count;
	}
	
	public bool FullObstaclesPool() {
		// Returns true only when the list holds as many entries as the last build created. The
		// list is read without a null check, so the pool must already be built.
		if (obstaclePool.Count == ownedObstacles)
			return true;
		
		return false;
	}

	public bool FullTunnelsPool() {
		// Same rule as FullObstaclesPool, applied to the tunnel list and ownedTunnels.
		if (tunnelsPool.Count == ownedTunnels)
			return true;
		
		return false;
	}
	
	public void DestroyObstaclePool() {
		if (obstaclePool == null)
			return;
		
		// The index stays at 0 while RemoveAt shifts the remaining entries down, so the loop
		// empties the list from the front.
		for (int i = 0; i < obstaclePool.Count; ) {
			GameObject.Destroy(obstaclePool[i].gameObject);
			obstaclePool.RemoveAt(i);
		}
		
		// Nulling the list lets the early-return guard in BuildObstaclePool pass next time.
		obstaclePool = null;
		ownedObstacles = 0;
	}

	public void DestroyTunnelPool() {
		if (tunnelsPool == null)
			return;
		
		for (int i = 0; i < tunnelsPool.Count; ) {
			GameObject.Destroy(tunnelsPool[i].gameObject);
			tunnelsPool.RemoveAt(i);
		}
		
		tunnelsPool = null;
		ownedTunnels = 0;
	}
	
	public Level(System.UIntPtr dummy) {}
	/// <summary>
	/// The reads must match the order in which the fields were written. Align follows the one-byte
	/// boolean so the stream is aligned again before the next 32-bit reads.
	/// </summary>
	public virtual void Unity_Deserialize() {
		lifeTime = UnityEngine.Serialization.SerializedStateReader.Instance.ReadSingle();
		allowEnemies = UnityEngine.Serialization.SerializedStateReader.Instance.ReadBoolean();
		UnityEngine.Serialization.SerializedStateReader.Instance.Align();
		allowedTunnels = new Tunnel[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
		for (int i = 0; i < allowedTunnels.Length; i++)
		{
			allowedTunnels[i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Tunnel;
		}
		allowedObstacles = new Obstacle[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
		for (int i = 0; i < allowedObstacles.Length; i++)
		{
			allowedObstacles[i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Obstacle;
		}
		allowedWeapons = new Weapon[UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32()];
		for (int i = 0; i < allowedWeapons.Length; i++)
		{
			allowedWeapons[i] = UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Weapon;
		}
		// Pool lists are rebuilt from stored references only; ownerLevel is not reassigned here.
		int length = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
		obstaclePool = new List<Obstacle>(length);
		for (int i = 0; i < length; i++)
		{
			obstaclePool.Add(UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Obstacle);
		}
		length = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
		tunnelsPool = new List<Tunnel>(length);
		for (int i = 0; i < length; i++)
		{
			tunnelsPool.Add(UnityEngine.Serialization.SerializedStateReader.Instance.ReadUnityEngineObject() as Tunnel);
		}
		// The owned counts come last, after both pools.
		ownedObstacles = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
		ownedTunnels = UnityEngine.Serialization.SerializedStateReader.Instance.ReadInt32();
	}
}
