/// <summary>
/// Exposes localized UI strings as static read-only properties. Each getter passes a fixed key to
/// Localization.Get on every read, and nothing is cached here. Callers read a property instead of
/// repeating the key string, so the property-to-key mapping lives only in this class. Most keys
/// equal the property name, but several differ in case or wording. The string literal, not the
/// property name, decides which entry is fetched, so renaming a property leaves lookups unchanged
/// while editing a literal changes them.
/// </summary>
public static class TranslateHelper
{
    public static string AcceptRulesError
    {
        get { return Localization.Get("AcceptRulesError"); }
    }
    public static string AccountNotRegister
    {
        get { return Localization.Get("AccountNotRegister"); }
    }
    public static string wantoSignContract
    {
        get { return Localization.Get("wantoSignContract"); }
    }
    public static string unitInDay
    {
        get { return Localization.Get("unitInDay"); }
    }
    
    public static string EnergyRevive
    {
        get { return Localization.Get("EnergyRevive"); }
    }
    public static string Managebuilding
    {
        get { return Localization.Get("Managebuilding"); }
    }
    public static string IncreaseIncome
    {
        get { return Localization.Get("IncreaseIncome"); }
    }
    public static string IncreaseStadiumCapacity
    {
        get { return Localization.Get("IncreaseStadiumCapacity"); }
    }
    /// <summary>
    /// Key "Rnd" is distinct from "rnd" used by the lowercase rnd property further down. The two
    /// properties read separate entries, as far as Localization.Get treats case as significant.
    /// </summary>
    public static string Rnd
    {
        get { return Localization.Get("Rnd"); }
    }
    public static string Transferbuilding
    {
        get { return Localization.Get("Transferbuilding"); }
    }
    /// <summary>
    /// The property is named TransportBuilding but reads key "Transport", so searching for the
    /// property name will not find the key.
    /// </summary>
    public static string TransportBuilding
    {
        get { return Localization.Get("Transport"); }
    }
    public static string Youthacademy
    {
        get { return Localization.Get("Youthacademy"); }
    }
    public static string Userstadium
    {
        get { return Localization.Get("Userstadium"); }
    }
    public static string selectAFriend
    {
        get { return Localization.Get("selectAFriend"); }
    }
    public static string EmptyFields
    {
        get { return Localization.Get("EmptyFields"); }
    }
    public static string Nothing
    {
        get { return Localization.Get("Nothing"); }
    }
    /// <summary>
    /// UntilGameStart and In are separate entries; any phrase combining them is assembled by the
    /// caller, not here.
    /// </summary>
    public static string UntilGameStart
    {
        get { return Localization.Get("UntilGameStart"); }
    }
    public static string In
    {
        get { return Localization.Get("In"); }
    }
    public static string RecordedGame
    {
        get { return Localization.Get("RecordedGame"); }
    }
    public static string LiveReport
    {
        get { return Localization.Get("LiveReport"); }
    }
    public static string clickOnBtn
    {
        get { return Localization.Get("clickOnBtn"); }
    }
    public static string Tactic
    {
        get { return Localization.Get("Tactic"); }
    }
    public static string Training
    {
        get { return Localization.Get("Training"); }
    }
    public static string ManagmentOffic
    {
        get { return Localization.Get("ManagmentOffic"); }
    }
    public static string Sponsors
    {
        get { return Localization.Get("Sponsors"); }
    }
    public static string SponsorContractFinish
    {
        get { return Localization.Get("SponsorContractFinish"); }
    }
    public static string Menu
    {
        get { return Localization.Get("Menu"); }
    }
    public static string OnlineMatchNotif
    {
        get { return Localization.Get("OnlineMatchNotif"); }
    }
    /// <summary>
    /// Error, NoInternetConnection and TryAgain are separate keys, so a caller building a message
    /// reads each one independently.
    /// </summary>
    public static string Error
    {
        get { return Localization.Get("Error"); }
    }
    public static string NoInternetConnection
    {
        get { return Localization.Get("NoInternetConnection"); }
    }
    public static string TryAgain
    {
        get { return Localization.Get("TryAgain"); }
    }
    public static string BuyCoach
    {
        get { return Localization.Get("BuyCoach"); }
    }
    public static string Fire
    {
        get { return Localization.Get("Fire"); }
    }
    public static string FireCoach
    {
        get { return Localization.Get("FireCoach"); }
    }
    public static string Attention
    {
        get { return Localization.Get("Attention"); }
    }
    /// <summary>
    /// Sell and fire each have two keys: the plain action (SellPlayer, FirePlayer) and the "Your"
    /// variant (SellYourPlayer, FireYourPlayer). The two forms are separate entries.
    /// </summary>
    public static string SellPlayer
    {
        get { return Localization.Get("SellPlayer"); }
    }
    public static string SellYourPlayer
    {
        get { return Localization.Get("SellYourPlayer"); }
    }


    public static string FirePlayer
    {
        get { return Localization.Get("FirePlayer"); }
    }
    public static string FireYourPlayer
    {
        get { return Localization.Get("FireYourPlayer"); }
    }
    public static string CancelSell
    {
        get { return Localization.Get("CancelSell"); }
    }
    public static string SendNewMassage
    {
        get { return Localization.Get("SendNewMassage"); }
    }
    public static string SignContract
    {
        get { return Localization.Get("SignContract"); }
    }
    public static string EndOfContract
    {
        get { return Localization.Get("EndOfContract"); }
    }
    public static string FriendDeleteRequest
    {
        get { return Localization.Get("FriendDeleteRequest"); }
    }
    public static string FriendDelete
    {
        get { return Localization.Get("FriendDelete"); }
    }

    public static string FriendRequest
    {
        get { return Localization.Get("FriendRequest"); }
    }
    public static string FriendlyMatchRequest
    {
        get { return Localization.Get("FriendlyMatchRequest"); }
    }
    public static string RejectFriendlyMatchRequest
    {
        get { return Localization.Get("RejectFriendlyMatchRequest"); }
    }
    public static string RejectFriendRequest
    {
        get { return Localization.Get("RejectFriendRequest"); }
    }
    /// <summary>
    /// FriendlyMatchApproved here and FriendlyMatchApprove below are different keys; changing one
    /// does not affect the other.
    /// </summary>
    public static string FriendlyMatchApproved
    {
        get { return Localization.Get("FriendlyMatchApproved"); }
    }
    /// <summary>
    /// Misspelled keys such as "TacticErorr" are looked up exactly as written, so correcting the
    /// spelling in the literal alone would change which entry is read.
    /// </summary>
    public static string TacticErorr
    {
        get { return Localization.Get("TacticErorr"); }
    }
    public static string BuyPlayer
    {
        get { return Localization.Get("BuyPlayer"); }
    }
    public static string TransformSuccessfull
    {
        get { return Localization.Get("TransformSuccessfull"); }
    }
    public static string HaveProblem
    {
        get { return Localization.Get("HaveProblem"); }
    }
    public static string NotEnoughCoinForBuy
    {
        get { return Localization.Get("NotEnoughCoinForBuy"); }
    }
    public static string NotEnoughDiamondForBuy
    {
        get { return Localization.Get("NotEnoughDiamondForBuy"); }
    }

    public static string NotEnoughRDForBuy
    {
        get { return Localization.Get("NotEnoughRDForBuy"); }
    }
    public static string MessageSendSuccessfull
    {
        get { return Localization.Get("MessageSendSuccessfull"); }
    }
    public static string SignContractSuccessfull
    {
        get { return Localization.Get("SignContractSuccessfull"); }
    }
    public static string SendFriendRequestTo
    {
        get { return Localization.Get("SendFriendRequestTo"); }
    }
    public static string SendfriendRequestSuccessful
    {
        get { return Localization.Get("SendfriendRequestSuccessful"); }
    }

    public static string SendFriendlyMatchRequest
    {
        get { return Localization.Get("SendFriendlyMatchRequest"); }
    }
    public static string RejectSendFriendlyMatchRequest
    {
        get { return Localization.Get("RejectSendFriendlyMatchRequest"); }
    }
    public static string SendFriendlyMatchRequestSuccessful
    {
        get { return Localization.Get("SendFriendlyMatchRequestSuccessful"); }
    }
    
    /// <summary>
    /// The tactic validation messages are split into max/min totals and max/min per position, plus
    /// a per-player error; each has its own key.
    /// </summary>
    public static string TacticMaxNumberErorr
    {
        get { return Localization.Get("TacticMaxNumberErorr"); }
    }
    public static string TacticMinNumberErorr
    {
        get { return Localization.Get("TacticMinNumberErorr"); }
    }
    public static string TacticMaxNumberInPositionErorr
    {
        get { return Localization.Get("TacticMaxNumberInPositionErorr"); }
    }
    public static string TacticMinNumberInPositionErorr
    {
        get { return Localization.Get("TacticMinNumberInPositionErorr"); }
    }
    public static string TacticPlayerErorr
    {
        get { return Localization.Get("TacticPlayerErorr"); }
    }

    public static string Buy
    {
        get { return Localization.Get("Buy"); }
    }
    public static string OK
    {
        get { return Localization.Get("OK"); }
    }
    public static string Cancel
    {
        get { return Localization.Get("Cancel"); }
    }
    public static string Cancelled
    {
        get { return Localization.Get("Cancelled"); }
    }
    public static string COIN
    {
        get { return Localization.Get("COIN"); }
    }
    public static string DIAMOND
    {
        get { return Localization.Get("DIAMOND"); }
    }
    /// <summary>
    /// Lowercase "rnd" is a separate key from "Rnd" on the Rnd property above.
    /// </summary>
    public static string rnd
    {
        get { return Localization.Get("rnd"); }
    }
    /// <summary>
    /// Key "FriendlyMatchApprove" is separate from "FriendlyMatchApproved".
    /// </summary>
    public static string FriendlyMatchApprove
    {
        get { return Localization.Get("FriendlyMatchApprove"); }
    }
    public static string playerPriceDiamond
    {
        get { return Localization.Get("playerPriceDiamond"); }
    }
    public static string playerPriceCoin
    {
        get { return Localization.Get("playerPriceCoin"); }
    }
    public static string person
    {
        get { return Localization.Get("person"); }
    }
    /// <summary>
    /// Time-unit words are individual keys; any duration text is composed by callers from these
    /// pieces.
    /// </summary>
    public static string Year
    {
        get { return Localization.Get("Year"); }
    }
    public static string Month
    {
        get { return Localization.Get("Month"); }
    }
    public static string Day
    {
        get { return Localization.Get("Day"); }
    }
    public static string Hour
    {
        get { return Localization.Get("Hour"); }
    }
    public static string Seconds
    {
        get { return Localization.Get("Seconds"); }
    }
    public static string Minutes
    {
        get { return Localization.Get("Minutes"); }
    }
    public static string ContractEnded
    {
        get { return Localization.Get("ContractEnded"); }
    }
    public static string Season
    {
        get { return Localization.Get("Season"); }
    }
    public static string SeatingCapacity
    {
        get { return Localization.Get("SeatingCapacity"); }
    }
    public static string Capacity
    {
        get { return Localization.Get("Capacity"); }
    }
    public static string Unknown
    {
        get { return Localization.Get("Unknown"); }
    }
    /// <summary>
    /// The four "...ToEndOfContract" keys give one entry per unit (days, hours, minutes, seconds),
    /// so a caller picks the key that matches the unit it shows.
    /// </summary>
    public static string DaysToEndOfContract
    {
        get { return Localization.Get("DaysToEndOfContract"); }
    }
    public static string HoursToEndOfContract
    {
        get { return Localization.Get("HoursToEndOfContract"); }
    }
    public static string MinutesToEndOfContract
    {
        get { return Localization.Get("MinutesToEndOfContract"); }
    }
    public static string SecondsToEndOfContract
    {
        get { return Localization.Get("SecondsToEndOfContract"); }
    }
    public static string ContractDays
    {
        get { return Localization.Get("ContractDays"); }
    }
    public static string MinimumScore
    {
        get { return Localization.Get("MinimumScore"); }
    }
    public static string RecoverEnergy
    {
        get { return Localization.Get("RecoverEnergy"); }
    }
    /// <summary>
    /// The property is Income but the key is lowercase "income", unlike most properties here whose
    /// key matches the name's case.
    /// </summary>
    public static string Income
    {
        get { return Localization.Get("income"); }
    }
    public static string HarmReduction
    {
        get { return Localization.Get("HarmReduction"); }
    }
    public static string ViewingDistance
    {
        get { return Localization.Get("ViewingDistance"); }
    }
    public static string TicketPrice
    {
        get { return Localization.Get("TicketPrice"); }
    }
    public static string Preparation
    {
        get { return Localization.Get("Preparation"); }
    }
    /// <summary>
    /// Reads lowercase "fame", not "Fame".
    /// </summary>
    public static string Fame
    {
        get { return Localization.Get("fame"); }
    }
    public static string Production
    {
        get { return Localization.Get("Production"); }
    }
    /// <summary>
    /// TrainingTime and TrainTime below are separate keys.
    /// </summary>
    public static string TrainingTime
    {
        get { return Localization.Get("TrainingTime"); }
    }
    public static string Tax
    {
        get { return Localization.Get("Tax"); }
    }
    public static string Satisfaction
    {
        get { return Localization.Get("Satisfaction"); }
    }
    public static string AbilityToExercise
    {
        get { return Localization.Get("AbilityToExercise"); }
    }
    public static string Cure
    {
        get { return Localization.Get("Cure"); }
    }
    public static string Free
    {
        get { return Localization.Get("Free"); }
    }
    /// <summary>
    /// Player attribute labels start here. Several keys differ from their property names, so check
    /// the literal when matching a label to an entry.
    /// </summary>
    public static string Jump
    {
        get { return Localization.Get("Jump"); }
    }

    public static string Reaction
    {
        get { return Localization.Get("Reaction"); }
    }
    public static string ThrowingPower
    {
        get { return Localization.Get("ThrowingPower"); }
    }
    public static string BallMaking
    {
        get { return Localization.Get("BallMaking"); }
    }
    public static string FreeKicking
    {
        get { return Localization.Get("FreeKicking"); }
    }
    public static string Goaling
    {
        get { return Localization.Get("Goaling"); }
    }
    public static string Kicking
    {
        get { return Localization.Get("Kicking"); }
    }
    /// <summary>
    /// Reads lowercase "speed".
    /// </summary>
    public static string Speed
    {
        get { return Localization.Get("speed"); }
    }
    public static string Playing
    {
        get { return Localization.Get("Playing"); }
    }
    public static string Pressing
    {
        get { return Localization.Get("Pressing"); }
    }
    /// <summary>
    /// The property name and key differ completely: BallControliling reads "control".
    /// </summary>
    public static string BallControliling
    {
        get { return Localization.Get("control"); }
    }
    public static string Drribling
    {
        get { return Localization.Get("Drribling"); }
    }
    public static string tackling
    {
        get { return Localization.Get("tackling"); }
    }
    /// <summary>
    /// Key "customized" is separate from "custom" read by the custom property further down.
    /// </summary>
    public static string customized
    {
        get { return Localization.Get("customized"); }
    }
    public static string Strength
    {
        get { return Localization.Get("Strength"); }
    }
    /// <summary>
    /// A separate key from "TrainingTime" above; the two properties do not share an entry.
    /// </summary>
    public static string TrainTime
    {
        get { return Localization.Get("TrainTime"); }
    }
    public static string EachPlayer
    {
        get { return Localization.Get("EachPlayer"); }
    }
    public static string IncreaseEnergy
    {
        get { return Localization.Get("IncreaseEnergy"); }
    }
    public static string AbilityToTransfer
    {
        get { return Localization.Get("AbilityToTransfer"); }
    }
    public static string Player
    {
        get { return Localization.Get("Player"); }
    }
    public static string AttackOnWings
    {
        get { return Localization.Get("AttackOnWings"); }
    }
    public static string AttackMiddle
    {
        get { return Localization.Get("AttackMiddle"); }
    }
    public static string CounterAttack
    {
        get { return Localization.Get("CounterAttack"); }
    }
    public static string LongPass
    {
        get { return Localization.Get("LongPass"); }
    }
    public static string PurchaseComplete
    {
        get { return Localization.Get("PurchaseComplete"); }
    }
    /// <summary>
    /// Store-requirement messages, one key per store.
    /// </summary>
    public static string NeedIranApps
    {
        get { return Localization.Get("NeedIranApps"); }
    }
    public static string NeedCafeBazaar
    {
        get { return Localization.Get("NeedCafeBazaar"); }
    }
    public static string NeedMyket
    {
        get { return Localization.Get("NeedMyket"); }
    }
    public static string NeedGooglePlay
    {
        get { return Localization.Get("NeedGooglePlay"); }
    }
    public static string FirstHalf
    {
        get { return Localization.Get("FirstHalf"); }
    }
    public static string SecondHalf
    {
        get { return Localization.Get("SecondHalf"); }
    }
    public static string Play
    {
        get { return Localization.Get("Play"); }
    }
    public static string FoulEvent
    {
        get { return Localization.Get("FoulEvent"); }
    }
    public static string OwnHalf
    {
        get { return Localization.Get("OwnHalf"); }
    }
    public static string OpponentHalf
    {
        get { return Localization.Get("OpponentHalf"); }
    }
    public static string OutsideBox
    {
        get { return Localization.Get("OutsideBox"); }
    }
    public static string ItselfArea
    {
        get { return Localization.Get("ItselfArea"); }
    }
    public static string Stadium
    {
        get { return Localization.Get("Stadium"); }
    }
    public static string UnitOf
    {
        get { return Localization.Get("UnitOf"); }
    }
    public static string Friday
    {
        get { return Localization.Get("Friday"); }
    }
    public static string Sunday
    {
        get { return Localization.Get("Sunday"); }
    }
    public static string Monday
    {
        get { return Localization.Get("Monday"); }
    }
    public static string Tuesday
    {
        get { return Localization.Get("Tuesday"); }
    }
    public static string Saturday
    {
        get { return Localization.Get("Saturday"); }
    }
    public static string Thursday
    {
        get { return Localization.Get("Thursday"); }
    }
    public static string Wednesday
    {
        get { return Localization.Get("Wednesday"); }
    }
    /// <summary>
    /// Transaction-type labels, with snake_case property names. Several of them map to keys in a
    /// different style.
    /// </summary>
    public static string charge
    {
        get { return Localization.Get("charge"); }
    }
    public static string transfer_player
    {
        get { return Localization.Get("transfer_player"); }
    }
    /// <summary>
    /// maintenance_building reads "BuildingMaintenance", not a snake_case key.
    /// </summary>
    public static string maintenance_building
    {
        get { return Localization.Get("BuildingMaintenance"); }
    }
    /// <summary>
    /// salary_staff reads "EmployStipend", while employ_staff just below reads its own snake_case
    /// key "employ_staff".
    /// </summary>
    public static string salary_staff
    {
        get { return Localization.Get("EmployStipend"); }
    }
    public static string employ_staff
    {
        get { return Localization.Get("employ_staff"); }
    }
    /// <summary>
    /// buy_building reads "BuyBuilding".
    /// </summary>
    public static string buy_building
    {
        get { return Localization.Get("BuyBuilding"); }
    }
    public static string UpgradePrompt
    {
        get { return Localization.Get("UpgradePrompt"); }
    }
    public static string buy_diamond
    {
        get { return Localization.Get("buy_diamond"); }
    }
    /// <summary>
    /// salary_player reads "PlayerStipend", paired with "EmployStipend" for staff.
    /// </summary>
    public static string salary_player
    {
        get { return Localization.Get("PlayerStipend"); }
    }
    public static string convert_diamond
    {
        get { return Localization.Get("convert_diamond"); }
    }
    public static string weekly_winner
    {
        get { return Localization.Get("weekly_winner"); }
    }
    /// <summary>
    /// stadium_income reads key "StudiumIncome", spelled as written here.
    /// </summary>
    public static string stadium_income
    {
        get { return Localization.Get("StudiumIncome"); }
    }
    public static string buy_extra_train_time
    {
        get { return Localization.Get("buy_extra_train_time"); }
    }
    public static string managment_income
    {
        get { return Localization.Get("managment_income"); }
    }
    public static string sponsor_reward
    {
        get { return Localization.Get("sponsor_reward"); }
    }
    /// <summary>
    /// Key "custom" is separate from "customized" on the customized property.
    /// </summary>
    public static string custom
    {
        get { return Localization.Get("custom"); }
    }

    public static string DimaonConvetPromp
    {
        get { return Localization.Get("DimaonConvetPromp"); }
    }

    /// <summary>
    /// Form-validation messages: password match and length, email format and availability, and team
    /// name length. Each reads its own key.
    /// </summary>
    public static string PasswordNotMatch
    {
        get { return Localization.Get("PasswordNotMatch"); }
    }
    public static string PassMinLength
    {
        get { return Localization.Get("PassMinLength"); }
    }
    public static string EmailNotCorrect
    {
        get { return Localization.Get("EmailNotCorrect"); }
    }
    public static string TeamNameLength
    {
        get { return Localization.Get("TeamNameLength"); }
    }
    public static string EmailIsNotAviable
    {
        get { return Localization.Get("EmailIsNotAviable"); }
    }
    /// <summary>
    /// CompetitionIsOver and TimeUntilCompetionFinish are separate keys; the latter is looked up
    /// with the spelling shown.
    /// </summary>
    public static string CompetitionIsOver
    {
        get { return Localization.Get("CompetitionIsOver"); }
    }
    public static string TimeUntilCompetionFinish
    {
        get { return Localization.Get("TimeUntilCompetionFinish"); }
    }
    public static string PersonReward
    {
        get { return Localization.Get("PersonReward"); }
    }

    /// <summary>
    /// DisconnectGoogle and LoginGoogle are separate keys, so each sign-in state reads its own
    /// entry.
    /// </summary>
    public static string DisconnectGoogle
    {
        get { return Localization.Get("DisconnectGoogle"); }
    }
    public static string LoginGoogle
    {
        get { return Localization.Get("LoginGoogle"); }
    }

}
