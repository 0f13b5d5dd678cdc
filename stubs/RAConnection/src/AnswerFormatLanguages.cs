// Stand-in for the RAConnection CA client: the languages the CA's servers answer in.
namespace RAConnection;

public enum AnswerFormatLanguages
{
    AnswerFormatLanguage_CZ,
    AnswerFormatLanguage_SK,
    AnswerFormatLanguage_EN
}
