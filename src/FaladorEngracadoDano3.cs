using Photon.Pun;
using UnityEngine;

/// <summary>
/// Unlike the other talkers, this one hurts the local player every second while the local player
/// holds it.
/// </summary>
public class FaladorEngracadoDano3 : MonoBehaviourPun
{
    // Enum para diferenciar se o objeto está silencioso (mudo) ou tagarelando sem parar.
    private enum EstadoDeFala { Silencioso, Tagarelando }

    // Referência ao PhysGrabObject que indica se o objeto está ou não nas mãos do jogador.
    public PhysGrabObject objetoFalante;

    // Tempo de "cooldown" ou reativação
    private float tempoDeReativacao = 0.5f;

    // O estado atual de fala. Começa em silencioso.
    private EstadoDeFala estadoAtual = EstadoDeFala.Silencioso;

    // Lista fixa de frases que serão escolhidas aleatoriamente para "falar".
    private readonly string[] frasesEngracadas = new string[]
    {
        "Herobrine",
        "Have you seen the Herobrine?",
        "Only God can help you now."
    };

    // Variáveis para controlar o dano
    private float tempoParaProximoDano = 1f;  // Valor inicial grosseiro; será recalculado ao entrar no estado de fala
    /// <summary>
    /// The tick time is tempoParaProximoDano. With 1 s intervals and 1 damage, holding for 5 s
    /// costs 5 health.
    /// </summary>
    private float intervaloDano = 1f;         // Intervalo em segundos entre cada aplicação de dano
    /// <summary>
    /// This is passed to Hurt only. Health is not reduced directly here.
    /// </summary>
    private int danoPorTick = 1;              // Quantidade de dano que será aplicada por vez, ajustável conforme necessidade

    /// <summary>
    /// objetoFalante must resolve, or the grab comparison never matches a real object.
    /// </summary>
    private void Start()
    {
        // Tenta obter automaticamente o PhysGrabObject caso não tenha sido atribuído via Inspector.
        if (objetoFalante == null)
            objetoFalante = GetComponent<PhysGrabObject>();
    }

    /// <summary>
    /// In single player the object neither speaks nor hurts.
    /// </summary>
    private void Update()
    {
        // Se não estiver em multiplayer, não faz nada, apenas retorna.
        if (!SemiFunc.IsMultiplayer())
            return;

        // The state update runs before damage, so a grab in this frame starts the timer before the
        // first decrement.
        AtualizarEstadoDeFala();
        // Damage checks the state set just above.
        AplicarDanoSeNecessario();  // Aplica o dano
    }

    // Verifica estado atual e decide o que fazer
    private void AtualizarEstadoDeFala()
    {
        // Only the local PhysGrabber is checked, so each client tracks its own holder.
        bool grabbedBySelf = PhysGrabber.instance != null
                            && PhysGrabber.instance.grabbed
                            && PhysGrabber.instance.grabbedPhysGrabObject == objetoFalante;

        // tempoDeReativacao is set on release but never read, so a regrab speaks at once.
        if (grabbedBySelf)
        {
            // Se estava silencioso e agora foi pego, vai para o estado de tagarelar.
            if (estadoAtual == EstadoDeFala.Silencioso)
            {
                // The state changes once on the grab edge, which gives one line per grab.
                estadoAtual = EstadoDeFala.Tagarelando;
                // Reseta o contador de dano ao ser pego para que o dano inicie
                tempoParaProximoDano = intervaloDano;
                ExibirFraseNoChat();
            }
        }
        else
        {
            // Se não está mais com o player, se estava falando volta a ficar silencioso.
            if (estadoAtual == EstadoDeFala.Tagarelando)
            {
                // Leaving the talking state stops damage on the very next check.
                estadoAtual = EstadoDeFala.Silencioso;
                // Define um tempo de cooldown (1 a 3 segundos)
                tempoDeReativacao = Random.Range(1f, 3f);
            }
        }
    }
    
    /// Aplica dano no player se o estado for "Tagarelando" e se o intervalo tiver passado.
    private void AplicarDanoSeNecessario()
    {
        // Só aplica dano se estiver no estado de fala (tagarelando)
        if (estadoAtual != EstadoDeFala.Tagarelando)
            return;
        // Em multiplayer, só o dono do objeto aplica o dano
        if (PhotonNetwork.IsConnected && !photonView.IsMine)
            return;
        // Atualiza o timer do dano
        tempoParaProximoDano -= Time.deltaTime;
        // The timer resets to the full interval rather than carrying the overshoot, so ticks drift
        // slightly late at low frame rates.
        if (tempoParaProximoDano <= 0f)
        {
            tempoParaProximoDano = intervaloDano;
            // Aplica o dano no player, se estiver disponível
            if (PlayerAvatar.instance != null && PlayerAvatar.instance.playerHealth != null)
            {
                // Hurt targets the local avatar, which on this client is the holder.
                PlayerAvatar.instance.playerHealth.Hurt(danoPorTick, false, -1);
            }
        }
    }


    // Exibe uma frase no chat ao passar de silencioso para tagarelando.
    private void ExibirFraseNoChat()
    {
        // Seleciona uma frase aleatória da lista
        string fraseEscolhida = frasesEngracadas[Random.Range(0, frasesEngracadas.Length)];
        
        // Cor em azul-ciano para a mensagem
        Color corAzulCiano = new Color(0.05f, 0.68f, 0.68f, 1f);

        // Inicia o agendamento de mensagens do chat
        ChatManager.instance.PossessChatScheduleStart(10);

        // ID 0, define a duração como 3 segundos,
        // do último parâmetro passamos a cor que estamos definindo.
        ChatManager.instance.PossessChat(ChatManager.PossessChatID.Assistant, fraseEscolhida, 3f, corAzulCiano);

        // Finaliza o agendamento
        ChatManager.instance.PossessChatScheduleEnd();
    }
}
