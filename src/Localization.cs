/// <summary>
/// Story lines and quests in Russian and English, read by the cinematics by index.
/// </summary>
public static class Localization
{
    #region Dialogs-----------------------------------------------

    /// <summary>
    /// Shadow, peasant, shadow, shadow.
    /// </summary>
    public static readonly string[] DIALOG_BEGIN_RUS =
    {
        "Проснись, изгнанник. Твоя деревня выгнала тебя умирать в этом холоде.",
        "Кто здесь? Я никого не вижу, только тень.",
        "Тень, что может вернуть тебе всё, что у тебя отняли.",
        "Ключ от старого кладбища у сторожа. Убей его и принеси мне ключ.",
    };

    /// <summary>
    /// The English lines follow the Russian array one for one, in the same speaker order, so both
    /// arrays must keep the same length and order.
    /// </summary>
    public static readonly string[] DIALOG_BEGIN_ENG =
    {
        "Wake up, exile. Your village cast you out to die in this cold.",
        "Who is there? I see no one, only a shadow.",
        "A shadow that can give you back all they took from you.",
        "The keeper of the old cemetery holds its key. Kill him and bring me the key.",
    };

    /// <summary>
    /// Shadow, shadow.
    /// </summary>
    public static readonly string[] DIALOG_KEEPER_RUS =
    {
        "Хорошо. Ключ твой, и мёртвый камень просыпается от твоего прикосновения.",
        "Встань у обелиска, чтобы залечить раны. Теперь иди на кладбище.",
    };

    /// <summary>
    /// The English pair matches DIALOG_KEEPER_RUS line for line, so a line added to one array needs
    /// its match in the other at the same index.
    /// </summary>
    public static readonly string[] DIALOG_KEEPER_ENG =
    {
        "Good. The key is yours, and the dead stone wakes at your touch.",
        "Stand by the obelisk to heal your wounds. Now go to the cemetery.",
    };

    /// <summary>
    /// Shadow, peasant, shadow, peasant, the risen peasant, shadow, shadow.
    /// </summary>
    public static readonly string[] DIALOG_CEMETRY_RUS =
    {
        "Ворота открыты. Входи, мой верный изгнанник.",
        "Здесь так холодно... Чего ты от меня хочешь?",
        "Твою жизнь. Живой человек слишком слаб для того, что будет дальше.",
        "Ты обманул меня! Тень, остановись, я не могу дышать...",
        "Я восстал... и больше не чувствую боли.",
        "Теперь ты слуга, достойный меня, скелет.",
        "Огр стережёт дорогу к твоей деревне. Убей его.",
    };

    /// <summary>
    /// The seven English lines keep the order of DIALOG_CEMETRY_RUS, including the risen peasant's
    /// line at index 4 and the two shadow lines after it.
    /// </summary>
    public static readonly string[] DIALOG_CEMETRY_ENG =
    {
        "The gate is open. Come in, my faithful exile.",
        "It is so cold here... What do you want from me?",
        "Your life. A living man is too weak for what comes next.",
        "You lied to me! Shadow, stop, I can't breathe...",
        "I am risen... and I feel no pain any more.",
        "Now you are a servant worthy of me, skeleton.",
        "The ogre guards the road to your village. Kill him.",
    };

    /// <summary>
    /// Shadow, shadow.
    /// </summary>
    public static readonly string[] DIALOG_VILLAGE_RUS =
    {
        "Ты хорошо потрудился. Смотри, твоя деревня горит.",
        "Они изгнали тебя, а теперь их нет. Ты мой навсегда.",
    };

    /// <summary>
    /// The two English lines match DIALOG_VILLAGE_RUS by index.
    /// </summary>
    public static readonly string[] DIALOG_VILLAGE_ENG =
    {
        "You have done well. Look, your village is burning.",
        "They cast you out, and now they are gone. You are mine for ever.",
    };

    #endregion-----------------------------------------------------

    #region Tasks-------------------------------------------------

    /// <summary>
    /// The keeper, the cemetery, the ogre.
    /// </summary>
    public static readonly string[] TASKS_RUS =
    {
        "Убей сторожа кладбища и забери его ключ",
        "Иди на кладбище",
        "Убей огра",
    };

    /// <summary>
    /// The three English tasks match TASKS_RUS by index, in the story's order from the keeper to
    /// the ogre.
    /// </summary>
    public static readonly string[] TASKS_ENG =
    {
        "Kill the cemetery keeper and take his key",
        "Go to the cemetery",
        "Kill the ogre",
    };

    #endregion-----------------------------------------------------
}
