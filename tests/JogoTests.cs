/*
 * Drives the game as a player would, through Program.Executa and Engine.Frame, and checks score,
 * positions, level, ducts and game over. The constructor runs before each test, restores the time
 * scale, seeds the generator so shots come in a known order, and rebuilds scene "Jogo". Cai waits
 * for the next shadow and moves it, with the object falling under it, onto a chosen cell, so
 * catches and crushes happen where the test wants.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// the engine's state is static, like Unity's: one class, so that its tests run one at a time
public class JogoTests
{
	readonly PlayerScript player;
	readonly BossScript boss;

	public JogoTests()
	{
		// A game-over test leaves the static time scale at 0, which would make every later frame's
		// deltaTime 0.
		Time.timeScale = 1;
		Random.InitState(0); // os seis primeiros tiros são mensagens
		Program.Inicia();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>();
		boss = GameObject.FindGameObjectWithTag("Boss").GetComponent<BossScript>();
	}

	static string Faz(string linha) => Program.Executa(linha);

	static GameObject Clone(string nome) => Engine.scene.Find(g => g.name == nome + "(Clone)");

	// espera a próxima sombra e a põe, com o que cai, na cela dada
	static GameObject Cai(float x, float y)
	{
		while (Clone("Sombra") == null)
			Engine.Frame();
		// The falling object is taken as the last one added to the scene, made after its shadow;
		// only its x is moved, so it still falls onto the cell.
		GameObject queda = Engine.scene.Last();
		Clone("Sombra").transform.position = new Vector3(x, y, 0);
		queda.transform.position = new Vector3(x, queda.transform.position.y, 0);
		return queda;
	}

	[Fact]
	public void InicioMostraScoreZeroEEscondeOResto()
	{
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal("SCORE: 0", player.scoreTexto.text);
		Assert.DoesNotContain(player.mesasCafe.Append(boss.dutoVerde).Append(boss.dutoAzul).Append(boss.balao).Append(player.painelGameOver), g => g.activeSelf);
	}

	[Fact]
	public void AndaUmPassoEParaNaParede()
	{
		Faz("d");
		Assert.Equal(new Vector3(0.5f, 0, 0), player.transform.position);
		// Each step is 0.5: from 0.5, three more would reach 2, but the wall at 2 stops the last
		// one at 1.5.
		Faz("d d d");
		Assert.Equal(new Vector3(1.5f, 0, 0), player.transform.position);
	}

	[Fact]
	public void BossAtiraACada4sEASombraVem1sDepois()
	{
		Animator canhao = boss.canhao.GetComponent<Animator>();
		// 3.9 s is 234 frames, short of the shot at 4 s; 0.2 more passes it.
		Faz("3.9");
		Assert.Empty(canhao.parameters);
		Faz("0.2");
		Assert.True(canhao.parameters.ContainsKey("Atira"));
		Assert.Null(Clone("Sombra"));
		Faz("1");
		Assert.NotNull(Clone("Sombra"));
	}

	[Fact]
	public void SombraApareceEnquantoAMensagemCai()
	{
		GameObject mensagem = Cai(-1, -1);
		SpriteRenderer sombra = Clone("Sombra").GetComponent<SpriteRenderer>();
		Faz("1.5");
		Assert.InRange(sombra.color.a, 0.4f, 0.6f);
		Assert.InRange(mensagem.transform.position.y, 5, 8);
		Faz("1.6");
		Assert.Null(Clone("Sombra"));
		Assert.Equal(new Vector3(-1, -1, 0), mensagem.transform.position);
		GridGenScript grid = boss.GetComponent<GridGenScript>();
		// Removes 7 × 6 = 42 cells, every one from -1.5 to 1.5 across and from -1.5 to 1 up.
		for (float x = -1.5f; x <= 1.5f; x += 0.5f)
			for (float y = -1.5f; y <= 1; y += 0.5f)
				grid.RemovePos(new Vector3(x, y, 0)); // como as mesas fazem
		Assert.NotNull(Cai(0, 0)); // com a grade cheia o chefe segue atirando
	}

	[Fact]
	public void PegaUmaMensagemPorVezEAQueNinguemPegaSome()
	{
		GameObject primeira = Cai(0, 0);
		Faz("3.1");
		Assert.True(player.PossuiMensagem());
		GameObject segunda = Cai(0, 0);
		Faz("3.6");
		Assert.Contains(primeira, Engine.scene);
		Assert.DoesNotContain(segunda, Engine.scene);
	}

	[Fact]
	public void EntregaNoDutoDaSuaCor()
	{
		Cai(0, 0);
		Faz("3.1");
		boss.AumentaNivel();
		Faz("d w w w");
		Assert.Equal("SCORE: 0", player.scoreTexto.text);
		Assert.Equal("SCORE: 15", Faz("a").Split(" | ")[0]);
		Assert.False(player.PossuiMensagem());
	}

	[Fact]
	public void NivelSobeEm105E225EAbreOsDutos()
	{
		for (int i = 1; i <= 15; i++)
		{
			player.EntregaMensagem();
			// Each delivery is worth 15, so level 2 with the green duct comes at 7 deliveries
			// (105) and level 3 with the blue at 15 (225).
			Assert.Equal((i < 7 ? 1 : i < 15 ? 2 : 3, i >= 7, i >= 15), (boss.ConsultaNivel(), boss.dutoVerde.activeSelf, boss.dutoAzul.activeSelf));
		}
	}

	[Fact]
	public void MesaEsmagaSoNoPrimeiroSegundo()
	{
		Random.InitState(35); // os dois primeiros tiros são mesas
		Cai(0.5f, 0);
		// The player steps onto the table's cell 4.1 s after it falls and lives; standing where
		// the second one lands ends the game.
		Faz("4.1 d");
		Assert.False(player.painelGameOver.activeSelf);
		Cai(0.5f, 0);
		Assert.EndsWith("GAME OVER", Faz("3"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void CafeDeixaOsPassosMaisRapidos()
	{
		Animator chefe = boss.GetComponent<Animator>();
		Faz("e");
		Assert.Empty(chefe.parameters);
		Faz("21.7");
		GameObject mesa = player.mesasCafe.Single(m => m.activeSelf);
		mesa.transform.position = player.transform.position;
		Faz("e 2.5");
		Assert.True(chefe.parameters.ContainsKey("Brabo"));
		Assert.False(mesa.activeSelf);
		// With coffee, 0.2 s is enough for a full 0.5 step.
		Program.Aperta('d', 0.2f);
		Assert.Equal(new Vector3(0.5f, 0, 0), player.transform.position);
	}

	[Fact]
	public void BotaoDoGameOverRecomeca()
	{
		player.Morre();
		Assert.DoesNotContain("GAME OVER", Faz("r"));
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain(player.gameObject, Engine.scene);
	}
}
