/*
 * A landed table that kills the player on contact during its first second and is harmless
 * afterwards.
 */
using UnityEngine;

public class MesaScript : MonoBehaviour
{
	bool iniciada;
	
	public void Inicia()
	{
		iniciada = true;
		Invoke("Desativa", 1f);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Player")
		{
			if (iniciada)
			{
				other.GetComponent<PlayerScript>().Morre();
				Desativa();
			}
		}
	}

	void Desativa()
	{
		iniciada = false;
	}
}
