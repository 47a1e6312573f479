/*
 * A dropped message the player can pick up for half a second after it lands; after that it
 * vanishes unless picked up. Once collected it rides on the player's first child until a matching
 * duct accepts it.
 */
using UnityEngine;

public class MensagemScript : MonoBehaviour
{
	bool iniciada;
	bool coletada;

	public void Inicia()
	{
		iniciada = true;
		Invoke("Some", 0.5f);
	}

	void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Player" && !coletada)
		{
			if (iniciada && !other.GetComponent<PlayerScript>().PossuiMensagem())
			{
				transform.SetParent(other.transform.GetChild(0).transform);
				transform.localPosition = Vector3.zero;
				coletada = true;
				other.GetComponent<PlayerScript>().ColetaMensagem();
			}
		}
	}

	void Some()
	{
		if (!coletada)
			Destroy(gameObject);
	}

	public bool FoiColetada()
	{
		return coletada;
	}
	
}
