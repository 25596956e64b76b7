namespace ELectureCommon
{
    /// <summary>
    /// Type of a network message. The server and the windows name the same message differently,
    /// so each request or answer has two names (or three) sharing one value.
    /// </summary>
    public enum MessageType
    {
        // Client to server, and the server's answer.
        Login = 1,
        NotAuthorized = 2,
        LoginAnswer = NotAuthorized,
        Register = 3,
        RegisterResults = 4,
        RegisterAnswer = RegisterResults,
        ForgotPassword = 5,
        ForgotPwd = ForgotPassword,
        // The console hands only login, register and username-test answers to an open login
        // dialog, so the forgot-password answer shares TestUsernameAnswer's value.
        SendPassword = 6,
        ForgotPasswordAnswer = SendPassword,
        TestUsernameAnswer = SendPassword,
        UpdateProfile = 7,
        UpdateProfileRequest = UpdateProfile,
        UpdateProfileResults = 8,
        UpdateProfileAnswer = UpdateProfileResults,
        SubscribeLecture = 9,
        SubscribeLectureRequest = SubscribeLecture,
        SubscribeResults = 10,
        SubscribeLectureAnswer = SubscribeResults,
        UnsubscribeLecture = 11,
        UnsubscribeLectureRequest = UnsubscribeLecture,
        UnsubscribeResults = 12,
        UnsubscribeLectureAnswer = UnsubscribeResults,
        AttendLecture = 13,
        AttendLectureRequest = AttendLecture,
        AttendResults = 14,
        AttendLectureAnswer = AttendResults,
        LeaveLecture = 15,
        LeaveLectureRequest = LeaveLecture,
        LeaveResults = 16,
        LeaveLectureMessage = LeaveResults,
        StartLecture = 17,
        StartLectureRequest = StartLecture,
        LectureStarted = 18,
        StartLectureAnswer = LectureStarted,
        EndLecture = 19,
        StopLectureRequest = EndLecture,
        EndLectureResults = 20,
        StopLectureMessage = EndLectureResults,
        Question = 21,
        AddQuestionRequest = Question,
        QuestionResults = 22,
        ForwardQuestion = QuestionResults,
        Answer = 23,
        AddAnswerRequest = Answer,
        AnswerResults = 24,
        ForwardAnswer = AnswerResults,
        PostEmotion = 25,
        EmotionQuestionRequest = PostEmotion,
        // Server to client.
        LectureInformation = 26,
        UpcomingLectures = LectureInformation,
        LectureInfo = 27,
        CurrentLectureInfo = LectureInfo,
        PeriodicUpdate = 28,
        LectureStats = PeriodicUpdate,
        // Administration to server.
        NotificationLectureDataChanged = 29,
        LecturesChanged = NotificationLectureDataChanged,
        NotificationUserDeleted = 30,
        UsersChanged = NotificationUserDeleted,
        NotificationUserSubscrChanged = 31,
        SubscriptionStatusChanged = NotificationUserSubscrChanged
    }

    /// <summary>
    /// Error codes as the console words them (FormMain.GetServerErrorText).
    /// </summary>
    public enum MessageErrorID
    {
        ErrUserLoggedIn = 1,
        ErrIncorrectCredentials,
        ErrUserExists,
        ErrAlreadySubscribed,
        ErrOverdue,
        ErrMaxUsers
    }

    /// <summary>
    /// Why the server refuses a login, a password change or attending a lecture.
    /// </summary>
    public enum NotAuthorizedCauses
    {
        IncorrectUserorpassword = MessageErrorID.ErrIncorrectCredentials,
        Incorrectpassword = MessageErrorID.ErrIncorrectCredentials,
        Usernameexists = MessageErrorID.ErrUserLoggedIn,
        Usersexceeded = MessageErrorID.ErrMaxUsers,
        LectureOtherformat = MessageErrorID.ErrMaxUsers,
        LectureTooLate = MessageErrorID.ErrOverdue
    }

    /// <summary>
    /// Why the server refuses a registration or a forgotten password.
    /// </summary>
    public enum LoginErrorCauses
    {
        Usernameexists = MessageErrorID.ErrUserExists,
        Usernameincorrect = MessageErrorID.ErrIncorrectCredentials
    }

    /// <summary>
    /// Repetition of a lecture; other values are the weekday bit mask of Scheduledweekdays.
    /// </summary>
    public enum FrequencyType
    {
        Norepeat = 0
    }

    /// <summary>
    /// Event types of the LectureEvents table. The server stores the ToString() of one name and
    /// the history compares it with the ToString() of the other, which is the same text.
    /// </summary>
    public enum LectureEvents
    {
        StartLecture = 1,
        LectureStart = StartLecture,
        EndLecture = 2,
        LectureEnd = EndLecture,
        AttendLecture = 3,
        StudentJoin = AttendLecture,
        LeaveLecture = 4,
        StudentLeft = LeaveLecture,
        LecturerQuestion = 5,
        LecturerAnswer = 6,
        StudentQuestion = 7,
        StudentAnswer = 8
    }

    /// <summary>
    /// How a student follows the lecture.
    /// </summary>
    public enum EmotionType
    {
        None = 0,
        Good = 1,
        Happy = Good,
        Bad = 2,
        Boring = Bad
    }
}
