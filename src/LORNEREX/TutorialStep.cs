namespace SYSAFEN {
    /// <summary>
    /// Values are implicit and follow declaration order, so inserting a step renumbers every step
    /// after it.
    /// </summary>
    public enum TutorialStep {
        /// <summary>
        /// 대기중
        /// </summary>
        Ready,

        /// <summary>
        /// 루어 조작 방법 설명(직접 루어 캐스팅)
        /// </summary>
        LureAction,

        /// <summary>
        /// 텐션이 높아지면 붉은 저장소 사용
        /// </summary>
        TensionHight,

        /// <summary>
        /// 텐션이 낮아지면 다시 백색 저장소를 쓰는 법
        /// </summary>
        TensionLow,

        /// <summary>
        /// 걸림 알림 뜨면 걸림. 걸림 !
        /// </summary>
        FightingHook,

        /// <summary>
        /// 걸림 이후 회전 방향 이벤트(팅김 방지용으로 회전 방향 전환 필요. 3초간 드래그 유지로 회전 전환 )
        /// </summary>
        FightingDirectionEvent,

        /// <summary>
        /// 빅찬스: 연안 대물로 출렁이는 바다
        /// </summary>
        FightingBigChance1,

        /// <summary>
        /// 빅찬스 : 대형 대물로 물고기가 끌려옴
        /// </summary>
        FightingBigChance2,

        /// <summary>
        /// 빅찬스 : 더 큰 대물로 릴만 당겨도 됨
        /// </summary>
        FightingBigChance3,

        /// <summary>
        /// 랜딩
        /// </summary>
        Landing,
        /// <summary>
        /// Last member, so steps added after it leave all earlier numbers unchanged.
        /// </summary>
        MenuInto
    }
}
