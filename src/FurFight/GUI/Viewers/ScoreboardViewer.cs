/*
 * Keeps the team scoreboard in sync with round score events while enabled, and enlarges the local
 * player's team score. On each update it writes the score into the team's label and the label's
 * first child, then plays a random pop animation. It flashes the child for the local team, then
 * slides all four labels into horizontal order by score.
 */
using UnityEngine;
using FurFight.Framework.EventSystem;
using System.Collections;
using UnityEngine.UI;
using FurFight.Framework.Data;
using System.Linq;
using System.Collections.Generic;

namespace FurFight.GUI.Viewers {
    public sealed class ScoreboardViewer : BaseViewer {
        [SerializeField] private RectTransform redTeamScore;
        [SerializeField] private RectTransform blueTeamScore;
        [SerializeField] private RectTransform yellowTeamScore;
        [SerializeField] private RectTransform greenTeamScore;

        private Dictionary<int, Text> scoresDictionary;

        /// <summary>
        /// -1 means no local player's team has been found, so no score flashes.
        /// </summary>
        private int playerLocalTeamId = -1;

        protected override void Awake() {
            base.Awake();

            // Team id 0 is blue, 1 red, 2 yellow and 3 green, the same mapping that the switch in
            // OnUpdateScore uses.
            scoresDictionary = new Dictionary<int, Text>() {
                { 0, blueTeamScore.GetComponent<Text>() },{ 1, redTeamScore.GetComponent<Text>() }, { 2, yellowTeamScore.GetComponent<Text>() }, { 3, greenTeamScore.GetComponent<Text>() }
            };
        }

        private void OnEnable() {
            // Subscribed here and removed in OnDisable, so score updates are handled only while
            // the scoreboard is active.
            RoundEventHolder.Dispatcher.AddListener<int, int>(RoundEvents.UpdateScore, OnUpdateScore);
            foreach(var player in PlayerObjectStore.GetRealPlayers()) {
                if(player.photonPlayer.isLocal) {
                    playerLocalTeamId = player.team;
                    SetBiggerScore(player.team);
                }
            }
        }

        private void OnDisable() {
            RoundEventHolder.Dispatcher.RemoveListener<int, int>(RoundEvents.UpdateScore, OnUpdateScore);
        }

        private void OnUpdateScore(int score, int teamId) {

            switch(teamId) {
                case 0:
                    blueTeamScore.GetComponent<Text>().text = score.ToString();
                    blueTeamScore.GetChild(0).GetComponent<Text>().text = score.ToString();
                    AnimateNewScore(blueTeamScore);
                    if(playerLocalTeamId == teamId) {
                        StartCoroutine(FlashScore(blueTeamScore.GetChild(0).GetComponent<Text>()));
                    }
                    break;
                case 1:
                    redTeamScore.GetComponent<Text>().text = score.ToString();
                    redTeamScore.GetChild(0).GetComponent<Text>().text = score.ToString();
                    AnimateNewScore(redTeamScore);
                    if(playerLocalTeamId == teamId) {
                        StartCoroutine(FlashScore(redTeamScore.GetChild(0).GetComponent<Text>()));
                    }
                    break;
                case 2:
                    yellowTeamScore.GetComponent<Text>().text = score.ToString();
                    yellowTeamScore.GetChild(0).GetComponent<Text>().text = score.ToString();
                    AnimateNewScore(yellowTeamScore);
                    if(playerLocalTeamId == teamId) {
                        StartCoroutine(FlashScore(yellowTeamScore.GetChild(0).GetComponent<Text>()));
                    }
                    break;
                case 3:
                    greenTeamScore.GetComponent<Text>().text = score.ToString();
                    greenTeamScore.GetChild(0).GetComponent<Text>().text = score.ToString();
                    AnimateNewScore(greenTeamScore);
                    if(playerLocalTeamId == teamId) {
                        StartCoroutine(FlashScore(greenTeamScore.GetChild(0).GetComponent<Text>()));
                    }
                    break;
                default:
                    break;
            }

            scoresDictionary[teamId].text = score.ToString();

            // The order is rebuilt from the label texts, so each of the four labels must hold an
            // integer for int.Parse to succeed.
            var scoresByTransform = new Dictionary<Transform, int>();

            scoresByTransform.Add(redTeamScore.transform, int.Parse(redTeamScore.GetComponent<Text>().text));
            scoresByTransform.Add(yellowTeamScore.transform, int.Parse(yellowTeamScore.GetComponent<Text>().text));
            scoresByTransform.Add(greenTeamScore.transform, int.Parse(greenTeamScore.GetComponent<Text>().text));
            scoresByTransform.Add(blueTeamScore.transform, int.Parse(blueTeamScore.GetComponent<Text>().text));

            // Sorted ascending with x starting at 225 and stepping by -150. For example, with blue
            // 5, red 3, green 1 and yellow 0, yellow goes to 225, green to 75, red to -75 and blue
            // to -225. Equal scores keep the order in which the dictionary enumerates them.
            var keyAndValues = scoresByTransform.OrderBy(pair => pair.Value).Take(4);

            float x = 225;

            foreach(var keyAndValue in keyAndValues) {
                // Labels already in their slot get no move, so an unchanged rank produces no
                // motion.
                if(keyAndValue.Key.localPosition.x != x)
                    StartCoroutine(MoveScore(keyAndValue.Key, x));

                x -= 150;
            }
        }

        private void AnimateNewScore(RectTransform scoreObject) {
            // Random.Range with int bounds excludes the maximum, so the trigger is "animation0" or
            // "animation1".
            scoreObject.GetComponent<Animator>().SetTrigger("animation" + Random.Range(0, 2));
        }

        /// <summary>
        /// Eases out over 16 frames: step i covers sin(i/16 * pi/2) of the distance, so frame 8 is
        /// about 71% of the way. The final assignment pins the label exactly on newX.
        /// </summary>
        public IEnumerator MoveScore(Transform scoreObject, float newX) {
            float diffX = newX - scoreObject.localPosition.x;
            var tempPos = scoreObject.localPosition;
            var startX = scoreObject.localPosition.x;

            for(int i = 1; i <= 16; i++) {
                tempPos.x = startX + Mathf.Sin(i / 16f * (Mathf.PI * 0.5f)) * diffX;
                scoreObject.localPosition = tempPos;
                yield return null;
            }

            tempPos.x = newX;
            scoreObject.localPosition = tempPos;
        }

        /// <summary>
        /// Alpha is 3 - i/8, which gives 2.875 at frame 1, 1 at frame 16 and 0 at frame 24. The
        /// label stays at or above full alpha for 16 frames and then fades out over the last 8.
        /// </summary>
        public IEnumerator FlashScore(Text whiteScore) {
            for(int i = 1; i <= 24; i++) {
                whiteScore.color = new Color(1f, 1f, 1f, 3f - (i / 8f));
                yield return null;
            }
            whiteScore.gameObject.SetActive(true);
            yield break;
        }

        /// <summary>
        /// The label and its first child both get size 104; teamId must be one of the keys 0 to 3
        /// set in Awake.
        /// </summary>
        public void SetBiggerScore(int teamId) {
            scoresDictionary[teamId].fontSize = 104;
            scoresDictionary[teamId].transform.GetChild(0).GetComponent<Text>().fontSize = 104;
        }
    }
}
