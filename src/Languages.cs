/*
 * Translates English UI text into the chosen language, using the English text itself as the lookup
 * key. The static lang index picks the lookup: English returns the key unchanged, while Afrikaans
 * and Zulu each match it against a switch of exact strings. Callers pass literal English text, so
 * a key must match a case label character for character, line breaks included, or the lookup
 * returns an error string.
 */
using UnityEngine;
using UnityEngine.UI;

public class Languages : MonoBehaviour
{
    /// <summary>
    /// Static, so every caller shares one choice and it persists across scene loads for the whole
    /// run. changeLang cycles it 0, 1, 2, 0. Any other value makes getText return its error text.
    /// </summary>
    public static int lang = 0;         // 0 : eng, 1 : afr, 2 : zul

    /// <summary>
    /// Dispatches on lang; the argument is always English. Example: with lang 1, getText("QUIT")
    /// goes to afr and returns its Afrikaans entry, while with lang 0 it returns "QUIT" unchanged.
    /// </summary>
    public static string getText(string theText)
    {
        if (lang == 0)
        {
            return eng(theText);
        }
        else if (lang == 1)
        {
            return afr(theText);
        }
        else if (lang == 2)
        {
            return zul(theText);
        }
        // Reached only when lang is outside 0 to 2. The message is returned as display text rather
        // than thrown, so it appears on screen.
        return "getText() Error";
    }

    /// <summary>
    /// English is its own translation, so it needs no table. Any string shows as passed, even one
    /// with no entry in the other tables, and a null key stays null.
    /// </summary>
    private static string eng(string text)
    {
        return text;
    }
    private static string afr(string text)
    {
        // C# compares switch strings exactly, case-sensitive and ordinal, so "Play" or a key with
        // a trailing space misses every case. A null key also matches nothing and falls through to
        // the error return.
        switch (text)
        {
            case "PLAY":
                return "SPEEL";
            case "TUTORIAL":
                return "TUTORIAAL";
            // The "ENGLISH" key is the language button's label, so each table maps it to its own
            // language's name. The button therefore shows the language now in use.
            case "ENGLISH":
                return "AFRIKAANS";
            case "CREDITS":
                return "KREDIETE";
            case "QUIT":
                return "VERLAAT";
            case "BACK":
                return "TERUG";
            case "A Game By Sam Harlow":
                return "'n Speletjie Deur Sam Harlow";
            // A key split with + is still one compile-time constant, which a case label needs. The
            // caller must build the identical string, as changeLang does.
            case "Special thanks to:\n- Pa & Ma\n- Alex Brandt" +
            "\n- Jamie Brandt\n- Noa Kestrel\n- Rory Vale\n- Tess Morrow\n- Lio Fenwick":
                return "Baie dankie aan:\n- Pa & Ma\n- Alex Brandt" +
            "\n- Jamie Brandt\n- Noa Kestrel\n- Rory Vale\n- Tess Morrow\n- Lio Fenwick";
            case "- Kill the Giant":
                return "- Maak die Reus dood";
            case "- Kill the five Giants":
                return "- Maak die vyf Reuse dood";
            case "- The Wives will heal & respawn you":
                return "- Beskerm die Vroutjies";
            case "- Stay away from the Gorillas...":
                return "- Bly weg van die Gorillas...";
            case "- Find the Wives":
                return "- Soek die Vroutjies";
            case "- Revive the Wives":
                return "- Restoreer die Vroutjies";
            case "It looks like the Giant has left.":
                return "Lyk my die Reus is klaar weg";
            case "Find it, and its brothers...":
                return "Soek hom, en sy broers...";
            case "And kill them.":
                return "En maak hulle dood.";
            // Line breaks are part of the key. The translation sets its own breaks, which can
            // differ in number from the English.
            case "Hold [I] and [Num8]\nsimultaneously to\nteleport to the Wives":
                return "Hou [I] en [Num8]\ngelyktydig in om\ndie Vroutjies te vind";
            case "The meter at the\nbottom indicates\nthe next wave":
                return "Hou die meter\nonderaan die skerm dop";
            case "Find Shrines\nto bring the\nWives back":
                return "Soek Shrines om\ndie Vroutjies\nterug te bring";
            case "Stand next to the\nWives and press\n[I] or [Num8]":
                return "Staan langs die\nVroutjies en druk\n[I] of [Num8]";
            case "THIS IS A 2-PLAYER GAME\nPLEASE PLAY WITH A FRIEND":
                return "HIERDIE SPELETJIE IS VIR 2-SPELERS\nSPEEL ASSEBLIEF MET 'n VRIEND";

            case "CONTINUE":
                return "SPEEL";
            case "DISABLE PROMPTS":
                return "VERWYDER AANWYSINGS";
            case "ENABLE PROMPTS":
                return "GEBRUIK AANWYSINGS";
            case "DISABLE UI":
                return "VERWYDER UI";
            case "ENABLE UI":
                return "GEBRUIK UI";

            // The control sheets are matched as whole multi-line blocks. Changing a binding or its
            // spacing in the caller's text means editing this key here and in zul.
            case "AFRIKANER\n[W][A][S][D] - Move\n\n[J] - Shoot\n[K] - Bomb\n[L] - Aim\n\n[SPACE] - Pick up minion" +
                "\n[U] - Drop minion\n\n[I] - Pick up/Drop Wives":
                return "AFRIKANER\n[W][A][S][D] - Beweeg\n\n[J] - Skiet\n[K] - Bom\n[L] - Mik\n\n[SPACE] - Tel mannetjie op" +
                    "\n[U] - Sit mannetjie neer\n\n[I] - Tel op/Sit neer Vroutjies";

            case "ZULU\n[ARROWS] - Move\n\n[Num 4] - Hit\n[Num 5] - Jump\n[Num 6] - Shield (Hold)\n\n[Num 0] - Pick up minion" +
                "\n[Num 7] - Drop minion\n\n[Num 8] - Pick up/Drop Wives":
                return "ZULU\n[PYLTJIES] - Beweeg\n\n[Num 4] - Slaan\n[Num 5] - Spring\n[Num 6] - Skild (Hou in)\n\n[Num 0] - Tel mannetjie op" +
                    "\n[Num 7] - Sit mannetjie neer\n\n[Num 8] - Tel op/Sit neer Vroutjies";

            case "Hold [I] & [Num 8] - Go to Wives\n\n[Esc] - Menu":
                return "Hou [I] & [Num 8] in - Gaan na Vroutjies\n\n[Esc] - Menu";
            case "YOU LOST":
                return "JULLE VERLOOR";
            case "YOU WON!!!":
                return "JULLE WEN!!!";
            case "LEVEL UP!":
                return "VLAK OP!";
            case "REVIVE THE WIVES":
                return "RESTOREER DIE VROUTJIES";
            // Each remaining count is its own key, so only counts 1 to 5 translate. Any other
            // count, or a wording such as "1 GIANTS LEFT", falls to the error return.
            case "5 GIANTS LEFT":
                return "5 REUSE OOR";
            case "4 GIANTS LEFT":
                return "4 REUSE OOR";
            case "3 GIANTS LEFT":
                return "3 REUSE OOR";
            case "2 GIANTS LEFT":
                return "2 REUSE OOR";
            case "1 GIANT LEFT":
                return "1 REUS OOR";
        }
        // Any key without a case lands here. A new English string needs a matching case in this
        // table and in zul, or this text shows on screen.
        return "afr Error";
    }

    /// <summary>
    /// Same lookup as afr over the Zulu table. Both tables hold the same set of keys, so a key
    /// added to one belongs in the other.
    /// </summary>
    private static string zul(string text)
    {
        switch (text)
        {
            case "PLAY":
                return "DLALA";
            case "TUTORIAL":
                return "ISIFUNDO";
            case "ENGLISH":
                return "isiZULU";
            case "CREDITS":
                return "IZIKWELETU";
            case "QUIT":
                return "YEKA";
            case "BACK":
                return "EMUVA";
            case "A Game By Sam Harlow":
                return "Umdlalo ngu-Sam Harlow";
            case "Special thanks to:\n- Pa & Ma\n- Alex Brandt" +
            "\n- Jamie Brandt\n- Noa Kestrel\n- Rory Vale\n- Tess Morrow\n- Lio Fenwick":
                return "Ngiyabonga:\n- Pa & Ma\n- Alex Brandt" +
            "\n- Jamie Brandt\n- Noa Kestrel\n- Rory Vale\n- Tess Morrow\n- Lio Fenwick";
            case "- Kill the Giant":
                return "- Bulala isiGebenga";
            case "- Kill the five Giants":
                return "- Bulala iziGebenga ezinhlanu";
            case "- The Wives will heal & respawn you":
                return "- Vikela abaFazi";
            case "- Stay away from the Gorillas...":
                return "- Hlala kude nama-Gorilla...";
            case "- Find the Wives":
                return "- Thola abaFazi";
            case "- Revive the Wives":
                return "- Vuselela abaFazi";
            case "It looks like the Giant has left.":
                return "Kubukeka sengathi uMuntu omkhulu sesihambile.";
            case "Find it, and its brothers...":
                return "Mthole, nabafowabo...";
            case "And kill them.":
                return "Futhi babulale.";
            case "Hold [I] and [Num8]\nsimultaneously to\nteleport to the Wives":
                return "Bamba [I] futhi [Num8]\nukuthola abaFazi";
            case "The meter at the\nbottom indicates\nthe next wave":
                return "Bheka imitha\nezansi kwesikrini";
            case "Find Shrines\nto bring the\nWives back":
                return "Thola amaShrines\nwokubuyisa\nabaFazi";
            case "Stand next to the\nWives and press\n[I] or [Num8]":
                return "Yima eduze kwabaFazi\nbese ucindezela\n[I] noma [Num8]";
            case "THIS IS A 2-PLAYER GAME\nPLEASE PLAY WITH A FRIEND":
                return "LO MDLALO UNGOWABADLALI ABA-2\nNGICELA UDLALE NOMNGANI";

            case "CONTINUE":
                return "QHUBEKA";
            case "DISABLE PROMPTS":
                return "SUSA AMALEBULA";
            case "ENABLE PROMPTS":
                return "SEBENZISA AMALEBULA";
            case "DISABLE UI":
                return "SUSA UI";
            case "ENABLE UI":
                return "SEBENZISA UI";

            case "AFRIKANER\n[W][A][S][D] - Move\n\n[J] - Shoot\n[K] - Bomb\n[L] - Aim\n\n[SPACE] - Pick up minion" +
                "\n[U] - Drop minion\n\n[I] - Pick up/Drop Wives":
                return "AFRIKANER\n[W][A][S][D] - Hambisa\n\n[J] - Debula\n[K] - Ibhomu\n[L] - Khomba\n\n[SPACE] - Thatha omncane" +
                    "\n[U] - Shiya omncane\n\n[I] - Thatha/Shiya abaFazi";

            case "ZULU\n[ARROWS] - Move\n\n[Num 4] - Hit\n[Num 5] - Jump\n[Num 6] - Shield (Hold)\n\n[Num 0] - Pick up minion" +
                "\n[Num 7] - Drop minion\n\n[Num 8] - Pick up/Drop Wives":
                return "ZULU\n[IMICIBISHOLO] - Hambisa\n\n[Num 4] - Shaya\n[Num 5] - Gxuma\n[Num 6] - Isihlangu (Bamba)\n\n[Num 0] - Thatha omncane" +
                    "\n[Num 7] - Shiya omncane\n\n[Num 8] - Thatha/Shiya abaFazi";

            case "Hold [I] & [Num 8] - Go to Wives\n\n[Esc] - Menu":
                return "Bamba [I] & [Num 8] - Hamba kumakhosikazi\n\n[Esc] - Menu";
            case "YOU LOST":
                return "NIYAHLULWA";
            case "YOU WON!!!":
                return "NIYAWINA!!!";
            case "LEVEL UP!":
                return "IZINGA ELILANDELAYO";
            case "REVIVE THE WIVES":
                return "VUSELELA ABAFAZI";
            case "5 GIANTS LEFT":
                return "5 IZIGEBENGA UKUTHOLA";
            case "4 GIANTS LEFT":
                return "4 IZIGEBENGA UKUTHOLA";
            case "3 GIANTS LEFT":
                return "3 IZIGEBENGA UKUTHOLA";
            case "2 GIANTS LEFT":
                return "2 IZIGEBENGA UKUTHOLA";
            case "1 GIANT LEFT":
                return "1 ISIGEBENGA UKUTHOLA";
        }
        // The Zulu fallback has its own text, which shows which table missed the key.
        return "zul Error";
    }
}
