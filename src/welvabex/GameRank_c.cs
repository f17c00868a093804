/*
 * P/Invoke bindings to native welvabex for rank, user-info and goods data, with each call keyed by
 * a mode_id string. Results come back in one of three ways: as int or bool return values, through
 * ref IntPtr outputs, or through a caller-supplied StringBuilder. Rank items and user info each
 * have a matching cleanup function that takes the same ref IntPtr.
 */
using System;
using System.Runtime.InteropServices;

namespace welvabex
{
    internal class GameRank_c
    {
        [DllImport("welvabex")]
        internal static extern int Welvabex_GameRank_updateRankInfoLocal(String mode_id, String rank_mode);

        [DllImport("welvabex")]
        internal static extern int Welvabex_GameRank_updateRankInfoNetSync(String mode_id, String rank_mode);

        [DllImport("welvabex")]
        internal static extern int Welvabex_GameRank_submitRankScoreSync(String mode_id, String score);

        /// <summary>
        /// Both arguments are passed by ref so the native side can write back a pointer and a
        /// count. Welvabex_GameRank_cleanupRankInfo takes that same pointer type by ref.
        /// </summary>
        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_getRankInfo(String mode_id, String rank_mode, ref IntPtr rankItemArr, ref int rankItemArrSize);

        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_cleanupRankInfo(ref IntPtr rankItemArr);

        [DllImport("welvabex")]
        internal static extern int Welvabex_GameRank_getSelfRankId(String mode_id, String rank_mode);

        /// <summary>
        /// paramBuffer is a caller-allocated StringBuilder the native side can write into, and
        /// paramBufferSize passes its capacity.
        /// </summary>
        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_getSelfRankScore(String mode_id, String rank_mode, System.Text.StringBuilder paramBuffer, int paramBufferSize);

        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_setDefaultUserInfo(String mode_id, IntPtr userParams);

        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_getSelfInfo(String mode_id, ref IntPtr userInfo_c);

        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_cleanupUserInfo(ref IntPtr userInfo_c);

        [DllImport("welvabex")]
        internal static extern int Welvabex_GameRank_submitUserInfoSync(String mode_id, IntPtr userParams);

        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_setDefaultGoodsNum(String mode_id, int goodsId, int goodsNum);

        /// <summary>
        /// getSelfGoods, addSelfGoods and useSelfGoods take a defNum fallback alongside goodsId,
        /// while the set calls take only the count.
        /// </summary>
        [DllImport("welvabex")]
        internal static extern int Welvabex_GameRank_getSelfGoods(String mode_id, int goodsId, int defNum);

        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_setSelfGoods(String mode_id, int goodsId, int goodsNum);

        [DllImport("welvabex")]
        internal static extern void Welvabex_GameRank_addSelfGoods(String mode_id, int goodsId, int goodsNum, int defNum);

        [DllImport("welvabex")]
		internal static extern bool Welvabex_GameRank_useSelfGoods(string mode_id, int goodsId, int goodsNum, int defNum);
    }
}
