/*
 * Accepts deliveries: a collider whose tag equals tipoMensagem counts only while it is being
 * carried, which scores the delivery and destroys the message.
 */
using UnityEngine;

public class DutoScript : MonoBehaviour
{
	PlayerScript ps;
	public string tipoMensagem;

	void Awake()
	{
		ps = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == tipoMensagem)
		{
			if (other.GetComponent<MensagemScript>().FoiColetada())
			{
				ps.EntregaMensagem();
				Destroy(other.gameObject);
			}
		}
	}
}
