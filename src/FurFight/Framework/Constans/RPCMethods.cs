/*
 * Names remote procedure calls by enum member. The members carry implicit values 0 to 29, and each
 * trailing comment records that value.
 */
namespace FurFight.Framework.Constans
{
    public enum RPCMethods
    {
        /// <summary>
        /// No member sets an explicit value. Inserting or reordering a member therefore shifts the
        /// number of every later one, and the trailing comments would no longer match.
        /// </summary>
        Init                    //0

        , RpcUpdateTimer        //1

        , RpcSaveScores         //2
        , RpcEndRound           //3
        , RpcStartGame          //4

        , RpcUpdateScore        //5
        , RpcUpdateCombatLog    //6

        , RpcDisablePlayer      //7
        , RpcEnablePlayer       //8

        , RpcMaskSync           //9
        , RpcSpeedSync          //10
        , RpcHealthSync         //11

        , RpcPickedupPowerup    //12
        , RpcTrigger0           //13

        , RpcTrigger1           //14
        , RpcTrigger10          //15
        , RpcTrigger11          //16

        , RpcTrigger20          //17
        , RpcTrigger21          //18

        , RpcTrigger30          //19
        , RpcTrigger31          //20

        , RpcTrigger40          //21
        , RpcTrigger41          //22

        , RpcTrigger100         //23
        , RpcTrigger101         //24
        , RpcTrigger102         //25
        , RpcTrigger103         //26

        , RpcOnPhotonPlayerConnected //27
        , RpcOnPhotonPlayerDisconnected // 28
        , RpcAddPoint                   // 29
    }
}
