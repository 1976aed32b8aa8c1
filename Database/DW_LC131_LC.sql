-- Warehouse base family DW_LC131_LC (licitações, área 2): tables the portal reads, run inside the base.
CREATE TABLE [dbo].[LC_Dim_UnidadeGestora] (
    [cdUnidadeGestora] INT NOT NULL,
    [ds_UnidadeGestora] VARCHAR(200) NULL,
    [ano] INT NULL
);
CREATE TABLE [dbo].[LC_Dim_ProcessoLicitatorio] (
    [id_UnidadeGestora] INT NULL
);
CREATE TABLE [dbo].[LC_Dim_Orgao] (
    [id_Orgao] INT NOT NULL,
    [ds_OrgaoAbreviado] VARCHAR(100) NULL,
    [dt_Ano] INT NULL,
    [nr_Nivel] INT NULL
);
