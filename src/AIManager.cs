/*
 * Owns one character's AI and its single running command. Init builds the AI matching the
 * monster's configured index. Tick then advances the current command and releases it when
 * finished, and while AutoCommand is on and the character lives it asks the AI for the next one.
 * Every new command, from the AI, AddNewCmd or BreakWithState, passes one gate that keeps a
 * command refusing to break but always lets state commands through. Me must be set before Init or
 * Tick.
 */
using UnityEngine;

public class AIManager
{
    AIBase mainAi;
    /// <summary>
    /// Holds a value only during a switch; after ActiveNewCmd it equals cmdCurrent.
    /// </summary>
    CommandBase cmdPrev;
    CommandBase cmdCurrent;

    public bool AutoCommand
    {
        get;
        set;
    }

    public Character Me
    {
        get;
        set;
    }

    public AIManager()
    {
    }

    public void Init()
    {
        Monster monster = Me as Monster;
        if (monster == null)
        {
            // Non-monsters get no AI, so GenerateNextCmd returns at once for them.
            return;
        }

        GenerateAi(monster.MonsterConfig.aiIndex);
    }

    void GenerateAi(int AIIndex)
    {
        // Any index not listed, including -1, leaves mainAi as it was.
        if (AIIndex == -1)
        {
            return;
        }
        else if (AIIndex == 0)
        {
            mainAi = new AIAttack();
        }
        else if (AIIndex == 1)
        {
            mainAi = new AISuicide();
        }
        else if (AIIndex == 2)
        {
            mainAi = new AIBossSiZu();
        }
        else if (AIIndex == 3)
        {
            mainAi = new AIAttackFar();
        }
        else if (AIIndex == 4)
        {
            mainAi = new AIAttackNear();
        }
        else if (AIIndex == 5)
        {
            mainAi = new AIBossKuLouLong();

        }
        else if (AIIndex == 6)
        {
            mainAi = new AIZhiZhu();
        }
        else if (AIIndex == 7)
        {
            mainAi = new AIDuYan();
        }
        else if (AIIndex == 8)
        {
            mainAi = new AIBossSuicide();
        }
        else
        {
        }
    }

    public CommandBase GetCurrentCmd()
    {
        return cmdCurrent;
    }

    void ActiveNewCmd(CommandBase cmd)
    {
        // Ignores null and a resubmitted running command, so neither is released or initialised
        // again.
        if (cmd == null || cmdCurrent == cmd)
            return;

        // 状态机控制
        if (cmdCurrent != null)
        {
            // A new command refused here is dropped, not queued.
            if (!cmdCurrent.EnableBreak() && !(cmd is CommandState))
            {
                return;
            }
        }

        cmdPrev = cmdCurrent;
        cmdCurrent = cmd;

        if (cmdPrev != cmdCurrent)
        {
            // The old command is released before the new one is initialised.
            if (cmdPrev != null)
            {
                cmdPrev.Release();
            }

            if (cmdCurrent != null)
            {
                cmdCurrent.Init();
            }

            cmdPrev = cmdCurrent;
        }

        return;
    }

    public void Tick()
    {
        if (cmdCurrent != null)
        {
            // A finished command is released and cleared in the same tick, so the check below can
            // ask the AI for a successor right away.
            if (cmdCurrent.Finish)
            {
                cmdCurrent.Release();
                cmdCurrent = null;
            }
            else
            {
                cmdCurrent.Tick();
            }
        }

        if (cmdCurrent == null)
        {
            // If the AI returns null, nothing starts and it is asked again on the next tick.
            if (AutoCommand && !Me.IsDead())
            {
                GenerateNextCmd();
            }
        }
    }

    /// <summary>
    /// 产生自动指令
    /// </summary>
    public void GenerateNextCmd()
    {
        if (mainAi == null)
        {
            return;
        }

        CommandBase newCmd = mainAi.NextCommand(Me);
        if (newCmd != null)
        {
            ActiveNewCmd(newCmd);
        }
    }

    public void BreakWithState(BaseCharacterState state)
    {
        CommandState cmd = new CommandState(state);
        ActiveNewCmd(cmd);
    }

    public void AddNewCmd(CommandBase cmd)
    {
        if (cmd != null)
        {
            ActiveNewCmd(cmd);
        }
    }

    public bool IsFree()
    {
        // A finished command that Tick has not yet released counts as free.
        return cmdCurrent == null || cmdCurrent.Finish;
    }

    public void StopCommand()
    {
        if (cmdCurrent != null)
        {
            // Only marks the command; the next Tick releases it.
            cmdCurrent.Finish = true;
        }
    }

    internal bool CMDEnableBreak()
    {
        if (cmdCurrent != null)
        {
            // With no running command, any new command may take over.
            return cmdCurrent.EnableBreak();
        }
        else
            return true;
    }
}
