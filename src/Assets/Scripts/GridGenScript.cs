/*
 * Builds a grid of spawn points 0.5 units apart and hands out random free ones. Cells where a
 * table has landed are removed, so later shots avoid them.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class GridGenScript : MonoBehaviour
{
	public int qtdX;
	public int qtdY;

	public float inicioX;
	public float inicioY;

	List<Vector3> slots = new List<Vector3>();
	List<float> posX = new List<float>();
	List<float> posY = new List<float>();

	void Awake()
	{
		for(int i = 0; i < qtdX; i++)
        {
            float xP = inicioX + i * (0.5f);
            posX.Add(xP);
        }

		for(int i = 0; i < qtdY; i++)
        {
            float yP = inicioY + i * (0.5f);
            posY.Add(yP);
        }

		// Fills the slots column by column. For example, qtdX 2 and qtdY 2 from (0,0) give (0,0),
		// (0,0.5), (0.5,0) and (0.5,0.5).
		for (int i = 0; i < posX.Count; i++)
        {
			for (int j = 0; j < posY.Count; j++)
			{
				Vector3 pos = new Vector3(posX[i], posY[j], 0);
				slots.Add(pos);
			}
        }
	}

	public Vector3 DefinePosicao()
	{
		if (slots.Count == 0) // grade cheia de mesas: qualquer posição
			return new Vector3(posX[Random.Range(0, posX.Count)], posY[Random.Range(0, posY.Count)], 0);

		Vector3 pos = slots[Random.Range(0, slots.Count)];
		
		return pos;
	}

	public void RemovePos(Vector3 pos)
	{
		// List.Remove uses exact equality, so only a position equal to a stored slot removes it,
		// as a shadow's spawn point does; any other position is ignored.
		slots.Remove(pos);
	}

}
